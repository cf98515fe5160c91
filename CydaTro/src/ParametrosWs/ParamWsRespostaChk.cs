/*
 * Holds one checklist answer for the web service. With no constructor, the caller must set every
 * field, AppKey included.
 */
namespace CydaTro.ParametrosWs
{
    public class ParamWsRespostaChk
    {
        public string AppKey { get; set; }
        public long CodigoChecklist { get; set; }
        public long CodigoPergunta { get; set; }
        public long CodigoTarefa { get; set; }
        public string DataResposta { get; set; }
        public string Resposta { get; set; }
        public string ItemID { get; set; }
        public string Observacao { get; set; }
        public long CodigoEquipamento { get; set; }
    }
}
