namespace QuaroTro.EnumForms
{
    /// <summary>
    /// Ações das células da tela da tarefa (valor guardado no Objeto da célula)
    /// </summary>
    public enum AcaoCelulaTarefa
    {
        RelatorioTarefa = 0,
        DetalhesCliente = 1,
        Valores = 2,
        PalavraChave = 3,
        Anexos = 4,
        Agendamento = 5,
        Ajuda = 6,
        Orcamentos = 7,
        Equipamentos = 8,
        HistoricoEventos = 9,
    }
}
