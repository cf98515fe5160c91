/*
 * Holds one equipment attachment as deserialized from JSON and converts it into the local
 * EquipamentoAnexo model.
 */
using CydaTro.Objetos.Equipamentos;

namespace CydaTro.ObjetosJSON.Equipamentos
{
    public class EquipamentoAnexoApp
    {
        public long CodigoEquipamento { get; set; }
        public long CodigoAnexo { get; set; }
        public long CodigoDoDono { get; set; }
        public string NomeArquivo { get; set; }
        public string UrlArquivo { get; set; }

        /// <summary>
        /// codigoEquipamentoApp defaults to 0, which is the value EquipamentoApp.ToAnexos passes
        /// because it calls this method without an argument. CodigoApp is always 0, Sync is always
        /// true, and Recebendo and Enviando are always false, whatever the JSON held.
        /// </summary>
        public EquipamentoAnexo ToEquipamentoAnexo(int codigoEquipamentoApp = 0)
        {
            var eqAnexo = new EquipamentoAnexo
            {
                CodigoApp = 0,
                Codigo = CodigoAnexo,
                CodigoDono = CodigoDoDono,
                CodigoEquipamento = CodigoEquipamento,
                CodigoAppEquipamento = codigoEquipamentoApp,
                NomeAnexo = NomeArquivo,
                UrlAnexo = UrlArquivo,
                Recebendo = false,
                Enviando = false,
                Sync = true
            };
            return eqAnexo;
        }

        /// <summary>
        /// JSON property names are matched to the properties above, and fields that are absent keep
        /// their defaults.
        /// </summary>
        public static EquipamentoAnexoApp FromJson(string jsonEspecificacao)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<EquipamentoAnexoApp>(jsonEspecificacao);
        }
    }
}
