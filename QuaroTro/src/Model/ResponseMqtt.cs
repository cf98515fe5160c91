/*
 * Settable data holder; receivedin is nullable, so it can be absent, unlike the other numbers.
 */
namespace QuaroTro.Model
{
    public class ResponseMqtt
    {

        public long? receivedin { get; set; }
        public long codadmin { get; set; }
        public long codusuario { get; set; }
        public string response { get; set; }
        public string tipo { get; set; }


    }
}
