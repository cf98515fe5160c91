/*
 * User-facing Portuguese texts for GPS and battery-saver prompts. They are public static fields,
 * not const or readonly, so code can reassign them at runtime. Any change is then seen by every
 * reader of that field.
 */
namespace QuaroTro.Util
{
    public static class Mensagens
    {
        public static string Gps = "GPS";
        public static string EconomiaDeBateria = "Modo Economia";
        public static string InconsistenciaDispositivo = "Inconsistências do dispositivo";
        public static string InconsistenciaGpsTitulo = "Precisamos da sua localização para prosseguir";
        public static string InconsistenciaGpsSubtitulo = "Precisamos da sua localização para iniciar essa tarefa";
        public static string InconsistenciaBateriaTitulo = "Desligue o modo de economia de bateria para prosseguir";
        public static string InconsistenciaBateriaSubtitulo = "O modo de economia de bateria influencia negativamente a precisão do Gps";
        public static string ToqueParaAtivar = "Toque para ativar";
        public static string ToqueParaDesativar = "Toque para desativar";
    }
}
