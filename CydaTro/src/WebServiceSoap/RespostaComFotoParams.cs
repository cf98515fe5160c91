namespace CydaTro.WebServiceSoap
{
    /// <summary>
    /// Holds parameters as settable properties with no validation; unset values keep the type
    /// defaults, such as zero, false or null.
    /// </summary>
    public class RespostaComFotoParams
    {
        public long CodigoTarefa { get; set; }
        public long CodigoCheckList { get; set; }
        public long CodigoPergunta { get; set; }
        public string ItemId { get; set; }
        /// <summary>
        /// Uses the generated web service's RespostaApp type directly, so it can hold several
        /// answers and stays null until assigned.
        /// </summary>
        public CydaTro.Velnevia_WebService.RespostaApp[] Respostas { get; set; }
        public bool EhAlteracao { get; set; }
        public string idApp { get; set; }
    }
}
