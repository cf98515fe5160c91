/*
 * Holds a web-service result flag and a message that defaults to empty.
 */
namespace FenraVex.Objetos
{
    public class RetornoFatura
    {
        public bool RetornoWs { get; set; }        
        public string MensagemRetornoWs { get; set; } = "";
    }
}
