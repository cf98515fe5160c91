namespace CydaTro
{
    /// <summary>
    /// Fixed texts the core shares with the app's dialogs.
    /// </summary>
    public static class UtilMensagens
    {
        public static string ItemPrincipalTitulo = "Velnevia";
        public static string MenuPrincipalEquipamentoNaoEncontradoPorQrCodeCadastrarEquipamentoPerguntar = "Nenhum equipamento encontrado com este código. Deseja cadastrar um novo equipamento?";
        public static string Sim = "Sim";
        public static string Nao = "Não";
    }
}
