/*
 * Audits connectivity by timing one probe call and packing the outcome into a TesteInternet.
 * ObtenhaTeste only creates an empty instance. TesteConexaoInternetAsync is then called on that
 * instance and returns a new one rather than filling the one it runs on.
 */
using CydaTro.ParametrosWs;
using CydaTro.Servicos;
using CydaTro.WebServiceSoap;
using System;
using System.Threading.Tasks;

namespace CydaTro.Objetos
{
    /// <summary>
    /// Parte para auditoria da conexao.
    /// </summary>
    public class TesteInternet
    {
        public bool Sucesso { get; set; }
        public int TempoRespostaMs { get; set; }
        public string MsgErro { get; set; }

        public TesteInternet() { }

        public TesteInternet(bool Sucesso, int TempoRespostaMs, string MsgErro)
        {
            this.Sucesso = Sucesso;
            this.TempoRespostaMs = TempoRespostaMs;
            this.MsgErro = MsgErro;
        }

        /// <summary>
        /// Obtem uma instancia da classe TesteInternet.
        /// </summary>
        /// <returns></returns>
        public static TesteInternet ObtenhaTeste()
        {
            return new TesteInternet();
        }

        /// <summary>
        /// Executa o teste de conectividade e devolve a instancia da classe TesteInternet com as informacoes.
        /// </summary>
        /// <returns></returns>
        public async Task<TesteInternet> TesteConexaoInternetAsync()
        {
            DateTime Inicio = UtilData.Now();
            string Erro = string.Empty;
            bool Sucesso = false;

            try
            {
                // On-premise setups call the "testeinternet" operation through UtilWs with a
                // 15-second limit; other setups use WebServiceAuditoriaApp.TesteConexao.
                if (UtilAmbiente.ehOnPremise)
                {
                    await UtilWs.ObtenhaUtil().InvokeAsync("testeinternet", new ParamWsGenerico(), TimeSpan.FromSeconds(15));
                }
                else
                {
                    await WebServiceAuditoriaApp.TesteConexao();
                }

                Sucesso = true;
            }
            catch (Exception E)
            {
                // Any exception leaves Sucesso false and keeps only its message.
                Erro = E.Message;
            }

            // Elapsed time is measured after success and failure alike, so a failed call still
            // reports its duration; a call taking 0.25 s gives 250.
            int Tempo = Convert.ToInt32(UtilData.Now().Subtract(Inicio).TotalMilliseconds);

            return new TesteInternet(Sucesso, Tempo, Erro);
        }
    }
}
