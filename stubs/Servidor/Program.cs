// Stand-in for the program's servers on this machine (SOAP, file storage, HTTP endpoints, MQTT broker).
namespace Servidor
{
    public static class Program
    {
        public static void Main(string[] args)
        {
        }
    }
}
