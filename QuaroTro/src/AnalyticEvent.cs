namespace QuaroTro
{
    /// <summary>
    /// Envia eventos de uso para o Analytics
    /// </summary>
    public static class AnalyticEvent
    {
        public static void SendEvent(string evento)
        {
            UtilTrace.Instancia.Trace(evento);
        }
    }
}
