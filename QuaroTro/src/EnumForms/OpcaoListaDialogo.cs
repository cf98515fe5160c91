namespace QuaroTro
{
    /// <summary>
    /// Índices das opções do popup de assinatura (ItemPopup.Index)
    /// </summary>
    public static class OpcaoListaDialogo
    {
        public const int AssineComDedo = 0;
        public const int LimpePergunta = 1;
    }
}
