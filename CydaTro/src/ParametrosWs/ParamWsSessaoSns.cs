/*
 * Session data for push registration; with no constructor, the caller fills every field, AppKey
 * and CodigoUser included.
 */
namespace CydaTro.ParametrosWs
{
    public class ParamWsSessaoSns
    {
        public string AppKey { get; set; }
        public string IDSessao { get; set; }
        public string Token { get; set; }
        public long CodigoUser { get; set; }
        public int TipoApp { get; set; }
        public string NomeAparelho { get; set; }
        public string DataUltimaConexao { get; set; }
        public string NomeVersaoApp { get; set; }
        public int soDevice { get; set; }
    }
}
