/*
 * Contract to publish a message to a topic, check the connection state and connect asynchronously.
 */
using System.Threading.Tasks;

namespace FenraVex.Interfaces
{
    public interface IMqttServiceFacade
    {
        Task PublishMessage(string topic, string message);

        bool IsConnected();

        Task<bool> ConnectAsync();
    }
}
