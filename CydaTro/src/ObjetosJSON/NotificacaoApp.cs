/*
 * Represents a change notification in which a table, a change code, a change type and a key
 * identify what changed, with further fields that JSON deserialization fills. JsonToNotificacaoApp
 * builds it from text, and Key joins the identifying fields into one lowercase string.
 */
using CydaTro.Objetos;
using System;

namespace CydaTro.ObjetosJSON
{
    public class NotificacaoApp
    {
        /// <summary>
        /// Parameterless constructor lets Json.NET create the object and then set its properties
        /// one by one.
        /// </summary>
        public NotificacaoApp()
        {

        }

        /// <summary>
        /// ChaveId defaults to Guid.Empty, and the fields declared after Objeto are not set here.
        /// </summary>
        public NotificacaoApp(int Tabela, long CodigoAlteracao, int TipoAlteracao, long Chave, long Valor, int Coluna, string Observacao, object Objeto, Guid ChaveId = default)
        {
            this.Tabela = Tabela;
            this.CodigoAlteracao = CodigoAlteracao;
            this.TipoAlteracao = TipoAlteracao;
            this.Chave = Chave;
            this.ChaveId = ChaveId;
            this.Valor = Valor;
            this.Coluna = Coluna;
            this.Observacao = Observacao;
            this.Objeto = Objeto;
        }

        public int Tabela { get; set; }

        public long CodigoAlteracao { get; set; }

        public int TipoAlteracao { get; set; }

        public long Chave { get; set; }

        public Guid ChaveId { get; set; }

        public long Valor { get; set; }

        public int Coluna { get; set; }

        public string Observacao { get; set; }

        public object Objeto { get; set; }

        public string IDSolicitacao { get; set; }

        public bool ProcessaAlteracao { get; set; }

        public string ChaveClassificacao { get; set; }

        public bool ConfirmReceivedApp { get; set; }

        public int CodUsuario { get; set; }

        public long ReceivedIn { get; set; }

        public string Tipo { get; set; }

        public long TtlAttribute { get; set; }

        /// <summary>
        /// Joins Tabela, CodigoAlteracao, TipoAlteracao, Chave, ChaveId, Valor and Coluna with
        /// hyphens. For example, Tabela 3, CodigoAlteracao 10, TipoAlteracao 1, Chave 42, Valor 0
        /// and Coluna 2 give "3-10-1-42-&lt;guid&gt;-0-2".
        /// </summary>
        public string Key
        {
            get
            {
                return (Tabela.ToString() +
                        "-" + CodigoAlteracao.ToString() +
                        "-" + TipoAlteracao.ToString() +
                        "-" + Chave.ToString() +
                        "-" + ChaveId.ToString() +
                        "-" + Valor.ToString() +
                        "-" + Coluna.ToString()).ToLower();
            }
        }

        /// <summary>
        /// Returns null for JSON null; when Objeto holds a JSON object, it comes back as an untyped
        /// Json.NET value such as JObject.
        /// </summary>
        public static NotificacaoApp JsonToNotificacaoApp(string Json)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<NotificacaoApp>(Json);
        }
    }
}
