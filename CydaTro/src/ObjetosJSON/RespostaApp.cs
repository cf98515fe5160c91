/*
 * Carries a checklist answer between app and server. It can be built field by field or from JSON,
 * and ToResposta maps it into the local Resposta type.
 */
using CydaTro.Objetos;
using CydaTro.Servicos;
using Newtonsoft.Json;
using System;

namespace CydaTro.ObjetosJSON
{
    public class RespostaApp
    {
        /// <summary>
        /// CodigoTarefa is not a parameter, so it stays 0 unless it is set afterwards.
        /// </summary>
        public RespostaApp(long CodigoPergunta, long CodigoResposta, string Resposta, DateTime Data, string ItemID, long CodigoChecklist, string Observacao, long CodigoEquipamento)
        {
            this.CodigoPergunta = CodigoPergunta;
            this.CodigoResposta = CodigoResposta;
            this.Resposta = Resposta;
            this.Data = Data;
            this.ItemID = ItemID;
            this.CodigoChecklist = CodigoChecklist;
            this.Observacao = Observacao;
            this.CodigoEquipamento = CodigoEquipamento;
        }

        /// <summary>
        /// Json.NET uses this constructor, because it prefers the parameterless one when a class
        /// has several public constructors.
        /// </summary>
        public RespostaApp()
        {

        }

        public long CodigoPergunta { get; set; }

        public long CodigoTarefa { get; set; }

        public long CodigoResposta { get; set; }

        public string Resposta { get; set; }

        public DateTime Data { get; set; }

        public string ItemID { get; set; }

        public long CodigoChecklist { get; set; }

        public string Observacao { get; set; }

        public long CodigoEquipamento { get; set; }

        /// <summary>
        /// Fields are renamed on the way: CodigoTarefa becomes CodigoTarefaAbs, ItemID becomes Id,
        /// and Resposta becomes DescricaoResposta.
        /// </summary>
        public Resposta ToResposta()
        {
            return new Resposta()
            {
                CodigoPergunta = CodigoPergunta,
                CodigoTarefaAbs = CodigoTarefa,
                CodigoCheckList = CodigoChecklist,
                Data = Data,
                Id = ItemID,
                DescricaoResposta = Resposta,
                Observacao = Observacao
            };
        }

        /// <summary>
        /// Converte um Json para um objeto RespostaApp
        /// </summary>
        /// <param name="Json">Json da resposta</param>
        /// <returns></returns>
        public static RespostaApp JsonToRespostaApp(string Json)
        {
            // Returns null for the JSON literal null.
            return JsonConvert.DeserializeObject<RespostaApp>(Json);
        }
    }
}
