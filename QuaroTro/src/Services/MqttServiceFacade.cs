/*
 * Offers MQTT publishing, connection status and connecting through the facade interface by
 * resolving MqttService from the service provider on every call instead of storing it.
 */
using FenraVex.Interfaces;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Threading.Tasks;

namespace QuaroTro.Services
{
    public class MqttServiceFacade : IMqttServiceFacade
    {
        private readonly IServiceProvider _serviceProvider;

        public MqttServiceFacade(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        public Task PublishMessage(string topic, string message)
        {
            // GetRequiredService throws if MqttService is not registered, so each facade method
            // fails at call time, not construction.
            var mqttService = _serviceProvider.GetRequiredService<MqttService>();
            return mqttService.PublishMessage(topic, message);
        }

        public bool IsConnected()
        {
            var mqttService = _serviceProvider.GetRequiredService<MqttService>();
            return mqttService.IsConnected;
        }

        public async Task<bool> ConnectAsync()
        {
            var mqttService = _serviceProvider.GetRequiredService<MqttService>();
            await mqttService.ConnectAsync().ConfigureAwait(false);
            // Reads IsConnected after the awaited connect, so the result reflects the state once
            // connecting finished.
            return mqttService.IsConnected;
        }
    }
}
