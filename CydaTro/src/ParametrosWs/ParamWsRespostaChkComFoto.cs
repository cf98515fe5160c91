/*
 * Sends checklist answers as one JSON string. The key and user code come from the logged-in user,
 * and the answers are serialized with Json.NET.
 */
using CydaTro.ObjetosJSON;
using Newtonsoft.Json;
using System.Linq;

namespace CydaTro.ParametrosWs
{
    public class ParamWsRespostaChkComFoto
    {
        public ParamWsRespostaChkComFoto()
        {
            AppKey = "YOUR_APP_KEY";
            CodigoUsuario = UtilAmbiente.UserLogado.Codigo;
        }

        /// <summary>
        /// Chains to the parameterless constructor, so AppKey and CodigoUsuario are set before the
        /// answers are turned into an array and serialized.
        /// </summary>
        public ParamWsRespostaChkComFoto(System.Collections.Generic.IEnumerable<RespostaApp> respostas, bool ehAlteracao) : this()
        {
            ListaRespostaAppToJson(respostas.ToArray());

            EhAlteracao = ehAlteracao;
        }

        public string AppKey { get; set; }

        public long CodigoUsuario { get; set; }

        public string ListaRespostaAppJson { get; set; }

        public bool EhAlteracao { get; set; }

        /// <summary>
        /// Each call replaces any JSON stored earlier.
        /// </summary>
        public void ListaRespostaAppToJson(RespostaApp[] respostas)
        {
            ListaRespostaAppJson = JsonConvert.SerializeObject(respostas);
        }
    }
}
