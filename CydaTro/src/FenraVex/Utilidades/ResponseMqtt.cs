/*
 * Holds the fields of one MQTT response: two long codes, the response text, its type and an
 * optional receivedin.
 */
namespace FenraVex.Utilidades
{
    public class ResponseMqtt
    {
        public long codadmin { get; set; }
        public long codusuario { get; set; }
        public string response { get; set; }
        public string tipo { get; set; }
        public long? receivedin { get; set; }
    }
}
