namespace CydaTro.ParametrosWs
{
    public class ParamWsStatusTarefa
    {
        /// <summary>
        /// Construtor que carrega chaves do usuário logado
        /// </summary>
        public ParamWsStatusTarefa()
        {
            AppKey = "YOUR_APP_KEY";
            CodigoUser = UtilAmbiente.UserLogado.Codigo;
        }


        #region Propriedades

        // Chave fixa
        public string AppKey { get; set; }

        //Chave de identificação do usuario
        public long CodigoUser { get; set; }

        /// <summary>
        /// Codigo da tarefa alterada
        /// </summary>
        public long CodigoTarefa { get; set; }

        /// <summary>
        /// Codigo do Status modificado
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// Data de criação do ponto
        /// </summary>
        public string Data { get; set; }

        /// <summary>
        /// (Inicio, Concluir, Planejado, AComecar, AReagendar, Impossibilitado, Planejando, PausarDeslocamento, PausarExecucaoo)
        /// </summary>
        public int OperacaoGps { get; set; }

        /// <summary>
        /// Boolean para a diferença de check-in pelo Google Maps ou por botão do app
        /// </summary>
        public bool Manual { get; set; }

        /// <summary>
        /// Distancia entre a localização do cliente e o funcionario no dia do insert
        /// </summary>
        public int Distancia { get; set; }

        /// <summary>
        /// Task date from the app, sent as a string next to Data.
        /// </summary>
        public string DataTarefaApp { get; set; }

        #endregion
    }
}
