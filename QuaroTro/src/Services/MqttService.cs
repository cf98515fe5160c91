/*
 * Keeps a phone app connected to an MQTT broker and relays messages addressed to the logged-in
 * user. ConfigureMqttClient builds the client and its options, starts the background publishing
 * loop and makes the first connection. ConnectAsync makes later connections, guarded by a
 * semaphore and the isConnecting flag, and resubscribes the user's two topics through
 * SubscribeTopicAfeterLogin. Incoming messages on those topics are answered by putting replies in
 * messagesToSend, which StartPublishingLoop drains while the client is connected. Reconnects come
 * from the disconnect handler and, on iOS only, from the publishing loop and the monitor loop; the
 * static LastCheckConnection and LastDisconnected values throttle them.
 */
using Acr.UserDialogs;
using Amazon.IotData;
using Amazon.IotData.Model;
using QuaroTro.Util;
using CydaTro.Objetos;
using FenraVex.Utilidades;
using MQTTnet;
using MQTTnet.Protocol;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using CydaTro;

namespace QuaroTro.Services
{
    public class MqttService : IDisposable
    {
        #region Propriedades
        /// <summary>
        /// Starts as a random GUID and becomes "CodigoAdm-Codigo" once a logged-in user is read,
        /// for example "12-34"; it is the prefix of the MQTT client ID.
        /// </summary>
        private string IdentificacaoDoUsuarioLogado = Guid.NewGuid().ToString();
        private IMqttClient mqttClient;
        private MqttClientOptions options;
        private CancellationTokenSource reconnectCancellationTokenSource;
        /// <summary>
        /// Outgoing replies built by the message handler wait here until StartPublishingLoop, or
        /// ConnectAsync after a reconnect, can publish them.
        /// </summary>
        private readonly ConcurrentQueue<MqttApplicationMessage> messagesToSend = new ConcurrentQueue<MqttApplicationMessage>();
        /// <summary>
        /// Local record of the topics subscribed on the current connection, keyed as "codadmin" and
        /// "codadmin-codusuario".
        /// </summary>
        private HashSet<string> _subscribedTopics = new HashSet<string>();
        private readonly AmazonIotDataClient iotDataClient;
        private CancellationTokenSource cancellationTokenSource;
        /// <summary>
        /// The initial count of 1 lets one ConnectAsync body run at a time, and each holder
        /// releases it in its finally block.
        /// </summary>
        private readonly SemaphoreSlim connectionSemaphore = new SemaphoreSlim(1, 2);
        private bool isAttemptingConnection;
        private bool isConnecting;
        private DateTime? lastRunTime;
        public bool IsConnected => mqttClient?.IsConnected ?? false;
        public NetworkAccess current { get; private set; }
        /// <summary>
        /// Static, so shared by every instance: set to true around reconnect attempts so that
        /// ConfigureMqttClient and the disconnect handler skip starting another one.
        /// </summary>
        private static bool LastCheckConnection { get; set; }
        /// <summary>
        /// Time the last throttled reconnect attempt ended; the disconnect handler waits 30 seconds
        /// after it before trying again.
        /// </summary>
        private static DateTime LastDisconnected { get; set; }

        #endregion

        #region Construtor

        // Construtor
        public MqttService()
        {
        }

        #endregion

        #region Método

        /// <summary>
        /// Being async void, callers cannot await it or catch its exceptions: it returns at the
        /// first await while the connect attempt goes on. When no user is logged in, only the
        /// client is created: options stay null, no handlers are attached and no loop starts.
        /// </summary>
        public async void ConfigureMqttClient()
        {
            var mqttFactory = new MqttClientFactory();
            mqttClient = mqttFactory.CreateMqttClient();

            // The broker comes from QUAROTRO_MQTT_HOST / QUAROTRO_MQTT_PORTA when set; only the
            // fixed broker is reached over TLS with the app's client certificate.
            string hostConfigurado = Environment.GetEnvironmentVariable("QUAROTRO_MQTT_HOST");
            string server = string.IsNullOrEmpty(hostConfigurado) ? "<iot-endpoint-id>-ats.iot.sa-east-1.amazonaws.com" : hostConfigurado;
            // If the port variable is missing or is not an integer, TryParse fails and 8883 is
            // used: "1883" gives 1883, "abc" gives 8883. A configured host with no port therefore
            // still uses 8883, but without TLS.
            int porta = int.TryParse(Environment.GetEnvironmentVariable("QUAROTRO_MQTT_PORTA"), out int portaConfigurada) ? portaConfigurada : 8883;

            if (UtilAmbiente.Logado)
            {
                try
                {
                    // If reading the user fails, the exception is logged and the ID keeps its
                    // earlier value, the random GUID on first use.
                    IdentificacaoDoUsuarioLogado = UtilAmbiente.UserLogado.CodigoAdm.ToString() + "-" + UtilAmbiente.UserLogado.Codigo.ToString();
                }
                catch (Exception ex)
                {
                    UtilExcessao.TrateExcessao(ex, false);
                }

                // The client ID is the user prefix plus a fresh GUID, e.g. "12-34" followed by 36
                // GUID characters, so each call connects under a new ID. Session expiry 0 ends the
                // session with the connection, and the 4-second timeout bounds each connect
                // attempt.
                var builder = new MqttClientOptionsBuilder()
                        .WithTcpServer(server, porta)
                        .WithClientId(IdentificacaoDoUsuarioLogado + Guid.NewGuid().ToString())
                        .WithCleanSession(false)
                        .WithSessionExpiryInterval(0)
                        .WithWillQualityOfServiceLevel(MqttQualityOfServiceLevel.AtLeastOnce)
                        .WithProtocolVersion(MQTTnet.Formatter.MqttProtocolVersion.V500)
                        .WithKeepAlivePeriod(TimeSpan.FromSeconds(35))
                        .WithTimeout(new TimeSpan(0, 0, 0, 4));//4 segundos para ter um reload no sistema no caso do knock não responder por não esta tendo rede.

                if (string.IsNullOrEmpty(hostConfigurado))
                {
                    // The client certificate is read from a resource embedded in the assembly and
                    // copied into a byte array, because X509Certificate2 is built here from bytes
                    // plus a password.
                    var stream = typeof(App).GetTypeInfo().Assembly.GetManifestResourceStream("QuaroTro.certs.certificate.cert.pfx");

                    byte[] bytes;
                    using (MemoryStream ms = new MemoryStream())
                    {
                        stream.CopyTo(ms);
                        bytes = ms.ToArray();
                    }
                    var x509 = new X509Certificate2(bytes, "<certificate-password>");

                    // Chain, revocation and untrusted-certificate errors are all left enabled, so
                    // the broker's certificate must validate for the TLS handshake to succeed.
                    builder = builder.WithTlsOptions(tls => tls
                            .UseTls()
                            .WithClientCertificates(new List<X509Certificate2> { x509 })
                            .WithIgnoreCertificateChainErrors(false)
                            .WithIgnoreCertificateRevocationErrors(false)
                            .WithAllowUntrustedCertificates(false));
                }

                options = builder.Build();


                // Handlers are attached before connecting so that messages and disconnects on the
                // first connection are seen.
                mqttClient.ApplicationMessageReceivedAsync += ApplicationMessageReceivedAsync;
                mqttClient.DisconnectedAsync += MqttClient_DisconnectedAsync; ;
                // Not awaited: the loop runs for the life of the app and reads the mqttClient
                // field on each pass, so it follows whichever client that field holds.
                _ = StartPublishingLoop();

                try
                {
                    // Skips connecting here when another throttled attempt has set the shared
                    // flag; the IsConnected check below then decides whether to subscribe.
                    if (!LastCheckConnection)
                    {
                        LastCheckConnection = true;
                        await Task.Run(async () => await ConnectAsync()).ConfigureAwait(false);
                        LastCheckConnection = false;
                    }

                    if (mqttClient.IsConnected)
                    {
                        UtilNewRelic.RecordBreadCrumb("Connected successfully with MQTT Brokers.");
                        Console.WriteLine("Connected successfully with MQTT Brokers.");
                        // Subscribes the user's own topic and the admin topic, then records the
                        // combined key again.
                        if (options != null && options.ClientId != "-" && UtilAmbiente.Logado)
                        {
                            SubscribeTopicAfeterLogin(UtilAmbiente.UserLogado?.CodigoAdm.ToString(), UtilAmbiente.UserLogado?.Codigo.ToString());
                            _subscribedTopics.Add(UtilAmbiente.UserLogado?.CodigoAdm.ToString() + "-" + UtilAmbiente.UserLogado?.Codigo.ToString());
                        }
                        // Not awaited; it only builds a shadow request whose payload carries the
                        // status "Connected".
                        _ = UpdateDeviceShadowAsync("Connected");
                    }
                }
                catch (Exception ex)
                {
                    UtilExcessao.TrateExcessao(ex, false);
                    Console.WriteLine("### CONNECTING FAILED ###" + Environment.NewLine + ex);
                }
            }
        }


        /// <summary>
        /// Metodo que faz a monitoração da conexão do MQTT de tempos em tempos caso não este conectado
        /// </summary>
        public void StartMonitoringConnection()
        {
            // Only the first call sets lastRunTime; later calls keep the value and start a new
            // loop.
            if (!lastRunTime.HasValue)
            {
                // lastRunTime não foi definido, então defina-o como o tempo de execução atual
                lastRunTime = DateTime.Now;
            }
            cancellationTokenSource = new CancellationTokenSource();
            Task.Run(async () =>
            {
                while (!cancellationTokenSource.Token.IsCancellationRequested)
                {
                    //Se a diferença dos minutos for maior que 5 é porque o aplicativo já esta a muito tempo em background e o SO pode ter matado a thread
                    if (lastRunTime != null && lastRunTime.HasValue && DateTime.Now - lastRunTime.Value >= TimeSpan.FromMinutes(5))
                    {
                        //Verificando se é iOS e se for reinicia os serviços para ter certeza que não foram
                        //mortos pelo sistema operacional
                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            // lastRunTime only moves here, so this branch fires about every five
                            // minutes of loop time, roughly on every tenth 30-second pass, and not
                            // only after the app has been in the background.
                            AmbienteForms.Instancia.ConfigureServices();
                        }
                        // Resetting here on every platform makes the five-minute window start over
                        // even where nothing is restarted.
                        lastRunTime = DateTime.Now;
                    }

                    // Verificar o estado da conexão MQTT a cada 30 segundos
                    if (mqttClient?.IsConnected == false)
                    {
                        // Tentar reconectar se estiver desconectado
                        if (Device.RuntimePlatform == Device.iOS)
                            await ConnectAsync();
                    }

                    // The delay comes after the checks, so the first pass runs at once and later
                    // passes are at least 30 seconds apart.
                    await Task.Delay(TimeSpan.FromSeconds(30)); // Intervalo de monitoramento
                }
            });
        }
        /// <summary>
        /// Monta a requisição de atualização do Shadow do IoT com o status de conexão do aplicativo Mobile
        /// </summary>
        /// <returns></returns>
        public async Task UpdateDeviceShadowAsync(string status)
        {
            // For status "Connected" the payload is
            // {"state":{"reported":{"connectionStatus":"Connected"}}}; the value is placed
            // unescaped inside the JSON quotes.
            UpdateThingShadowRequest updateRequest = new UpdateThingShadowRequest()
            {
                ThingName = "mobile-prod",
                Payload = StreamFromString($"{{\"state\":{{\"reported\":{{\"connectionStatus\":\"{status}\"}}}}}}")
            };
        }

        /// <summary>
        /// Cria um stream em memória com o conteúdo da string
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        private MemoryStream StreamFromString(string s)
        {
            // StreamWriter writes UTF-8 without a byte order mark by default. It is flushed and
            // not disposed, because disposing it would also close the stream being returned.
            var stream = new MemoryStream();
            var streamWriter = new StreamWriter(stream);
            streamWriter.Write(s);
            streamWriter.Flush();
            // The position is rewound so that a reader of the stream starts at the first byte and
            // not at its end.
            stream.Position = 0;
            return stream;
        }



        /// <summary>
        /// Public a Message if its connected to mqtt
        /// </summary>
        /// <param name="topic"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public async Task PublishMessage(string topic, string message)
        {
            MqttApplicationMessage mqttApplicationMessage = new MqttApplicationMessageBuilder().WithTopic(topic).WithPayload(message).Build();
            // Unlike replies put in messagesToSend, a message given here is dropped silently when
            // the client is missing or offline.
            if (mqttClient != null && mqttClient.IsConnected)
            {
                await mqttClient.PublishAsync(mqttApplicationMessage);
            }
        }

        /// <summary>
        /// Subscribe um tópico depois que o cara faz login
        /// </summary>
        public void SubscribeTopicAfeterLogin(string codadmin, string codusuario)
        {
            try
            {
                // For codadmin "12" and codusuario "34" the two topics are "12-34" and "12"; empty
                // or whitespace codes subscribe nothing.
                if (mqttClient != null && mqttClient.IsConnected && !String.IsNullOrWhiteSpace(codadmin) && !String.IsNullOrWhiteSpace(codusuario))
                {
                    if (!_subscribedTopics.Contains(codadmin + "-" + codusuario) || !_subscribedTopics.Contains(codadmin))
                    {
                        if (!IsSubscribed(codadmin + "-" + codusuario))
                        {
                            // Blocks until the broker confirms the subscription, so the topic is
                            // added to the set only after a successful subscribe.
                            mqttClient.SubscribeAsync(new MqttTopicFilterBuilder().WithAtLeastOnceQoS().WithQualityOfServiceLevel(MqttQualityOfServiceLevel.AtLeastOnce).WithTopic(codadmin + "-" + codusuario).Build()).ConfigureAwait(true).GetAwaiter().GetResult();
                            _subscribedTopics.Add(codadmin + "-" + codusuario);
                        }

                        if (!IsSubscribed(codadmin))
                        {
                            mqttClient.SubscribeAsync(new MqttTopicFilterBuilder().WithAtLeastOnceQoS().WithQualityOfServiceLevel(MqttQualityOfServiceLevel.AtLeastOnce).WithTopic(codadmin).Build()).ConfigureAwait(true).GetAwaiter().GetResult();
                            _subscribedTopics.Add(codadmin);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                UtilNewRelic.RecordException(ex);
                Console.WriteLine("### CONNECTING FAILED ###" + Environment.NewLine + ex);
            }

            finally
            {
                // Runs after the try block, whether it succeeded or failed: a topic still missing
                // from the set, such as one whose subscribe threw, is tried once more. An
                // exception thrown here is not caught and reaches the caller.
                if (mqttClient != null && mqttClient.IsConnected && !String.IsNullOrWhiteSpace(codadmin) && !String.IsNullOrWhiteSpace(codusuario))
                {
                    if (!IsSubscribed(codadmin + "-" + codusuario))
                    {
                        mqttClient.SubscribeAsync(new MqttTopicFilterBuilder().WithAtLeastOnceQoS().WithQualityOfServiceLevel(MqttQualityOfServiceLevel.AtLeastOnce).WithTopic(codadmin + "-" + codusuario).Build()).ConfigureAwait(true).GetAwaiter().GetResult();
                        _subscribedTopics.Add(codadmin + "-" + codusuario);
                    }

                    if (!IsSubscribed(codadmin))
                    {
                        mqttClient.SubscribeAsync(new MqttTopicFilterBuilder().WithAtLeastOnceQoS().WithQualityOfServiceLevel(MqttQualityOfServiceLevel.AtLeastOnce).WithTopic(codadmin).Build()).ConfigureAwait(true).GetAwaiter().GetResult();
                        _subscribedTopics.Add(codadmin);
                    }
                }
            }
        }

        /// <summary>
        /// Verifica se o tópico esta em subscribe ou não
        /// </summary>
        /// <param name="topic"></param>
        /// <returns></returns>
        public bool IsSubscribed(string topic)
        {
            // This only checks the local set. The set is emptied on each new connection, since the
            // session (expiry 0) ends with the connection and the broker forgets its subscriptions.
            return _subscribedTopics.Contains(topic);
        }

        /// <summary>
        /// Verificando se existe algum dado da fila para ser enviado e caso sim, é enviado
        /// </summary>
        /// <returns></returns>
        private async Task StartPublishingLoop()
        {
            // Never ends; no token or flag stops it.
            while (true)
            {
                // When connected, one message is sent per pass with no delay, so the queue drains
                // quickly. The 1-second pause only happens when the queue is empty, the client
                // is offline or a publish failed.
                if (mqttClient.IsConnected && messagesToSend.TryDequeue(out MqttApplicationMessage message))
                {
                    try
                    {
                        await mqttClient.PublishAsync(message, CancellationToken.None);
                    }
                    catch (Exception)
                    {
                        // The connection dropped while publishing: the message goes back in the
                        // queue and is sent after reconnecting.
                        messagesToSend.Enqueue(message);
                        // The pause keeps a failing publish from retrying in a tight loop; the
                        // message goes to the back of the queue, so its order relative to others
                        // can change.
                        await Task.Delay(1000);
                    }
                }
                else
                {
                    // Se não estivar conectado.. Conecta...Quando monitorado assincronamente da timeout na função...
                    if (mqttClient?.IsConnected == false)
                    {

                        // Only iOS reconnects from here; on other platforms this branch just waits
                        // one second and checks again.
                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            LastCheckConnection = true;
                            await ConnectAsync();
                            LastCheckConnection = false;
                            // Setting LastDisconnected also makes the disconnect handler wait
                            // another 30 seconds before its own attempt.
                            LastDisconnected = DateTime.Now;
                        }
                        
                    }
                    await Task.Delay(1000);
                }
            }
        }

        public async Task ConnectAsync()
        {
            // Returns at once without waiting on the semaphore when another attempt is already
            // running.
            if (isConnecting)
            {
                Console.WriteLine("Já existe uma tentativa de conexão em andamento.");
                return;
            }

            // With no internet access it returns before the semaphore, so going offline costs
            // nothing and the next loop pass tries again.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                return;
            }

            try
            {
                await connectionSemaphore.WaitAsync();

                isConnecting = true;

                // Connects only when options exist, the client ID is not exactly "-", a user is
                // logged in and the client is offline.
                if (options != null && options.ClientId != "-" && UtilAmbiente.Logado && !mqttClient.IsConnected)
                {
                    await mqttClient.ConnectAsync(options, CancellationToken.None);
                    // Clearing the set makes SubscribeTopicAfeterLogin subscribe both topics again
                    // on the new connection, since IsSubscribed reads only this set.
                    _subscribedTopics.Clear();
                    SubscribeTopicAfeterLogin(UtilAmbiente.UserLogado?.CodigoAdm.ToString(), UtilAmbiente.UserLogado?.Codigo.ToString());
                    UtilNewRelic.RecordBreadCrumb("Connected successfully with MQTT Brokers." + options.ClientId);
                }
                // && binds tighter than ||, so this rebuilds the client when options are null and
                // a user is logged in, or when the client ID is "-", a user is logged in and both
                // codes are non-blank.
                if (options == null && UtilAmbiente.Logado || options?.ClientId == "-" && UtilAmbiente.Logado && !string.IsNullOrWhiteSpace(UtilAmbiente.UserLogado.CodigoAdm.ToString()) && !string.IsNullOrWhiteSpace(UtilAmbiente.UserLogado.Codigo.ToString()))
                {
                    ConfigureMqttClient();

                    SubscribeTopicAfeterLogin(UtilAmbiente.UserLogado?.CodigoAdm.ToString(), UtilAmbiente.UserLogado?.Codigo.ToString());

                    // Sends at most one queued message here; StartPublishingLoop sends the rest.
                    if (mqttClient.IsConnected && messagesToSend.TryDequeue(out MqttApplicationMessage message))
                    {
                        await mqttClient.PublishAsync(message, CancellationToken.None);
                        UtilNewRelic.RecordBreadCrumb("Send message MQTT Brokers." + options.ClientId);
                    }
                }
            }
            catch (MQTTnet.Adapter.MqttConnectingFailedException ex)
            {
                // A refused or timed-out connect is only written to the console; the caller sees a
                // normal return and reconnecting is left to the loops.
                Console.WriteLine($"Erro ao conectar: {ex.Message}");
            }
            catch (OperationCanceledException ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                Console.WriteLine(ex);
            }
            finally
            {
                // Clearing the flag and releasing the semaphore in finally lets the next attempt
                // run even after a failed connect.
                isConnecting = false;
                connectionSemaphore.Release();
            }
        }

        public async Task DisconnectAsync()
        {
            try
            {
                reconnectCancellationTokenSource?.Cancel();
                // Disconnecting and building the shadow status happen only for a connected client;
                // otherwise the call does nothing more.
                if (mqttClient.IsConnected)
                {
                    await mqttClient.DisconnectAsync();
                    await UpdateDeviceShadowAsync("Connection Failed: Disconnect");
                }
            }
            catch (MQTTnet.Exceptions.MqttCommunicationException ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                // Communication errors are logged and then rethrown, so Dispose receives them
                // through GetResult.
                throw;
            }
        }

        public void Dispose()
        {
            // Blocks on DisconnectAsync so that the client is disconnected before it is disposed.
            if (mqttClient != null && mqttClient.IsConnected)
            {
                DisconnectAsync().GetAwaiter().GetResult();
            }
            mqttClient?.Dispose();
        }
        #endregion

        #region Eventos

        /// <summary>
        /// Evenro que faz a resposta do item de recebimento do MQTT
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private Task ApplicationMessageReceivedAsync(MqttApplicationMessageReceivedEventArgs e)
        {
            // The payload is decoded as UTF-8 and sent to the monitoring breadcrumb together with
            // the topic, QoS and retain flag.
            UtilNewRelic.RecordBreadCrumb("ApplicationMessageReceivedAsync", new Dictionary<string, object>()
            {
                {"Topic",e.ApplicationMessage.Topic},
                { "Payload",Encoding.UTF8.GetString(e.ApplicationMessage.Payload)},
                { "QoS",e.ApplicationMessage.QualityOfServiceLevel},
                { "Retain",e.ApplicationMessage.Retain}
            });


            Console.WriteLine("### RECEIVED APPLICATION MESSAGE ###");
            Console.WriteLine($"+ Topic = {e.ApplicationMessage.Topic}");
            Console.WriteLine($"+ Payload = {Encoding.UTF8.GetString(e.ApplicationMessage.Payload)}");
            Console.WriteLine($"+ QoS = {e.ApplicationMessage.QualityOfServiceLevel}");
            Console.WriteLine($"+ Retain = {e.ApplicationMessage.Retain}");
            Console.WriteLine();
            if (UtilAmbiente.UserLogado.ehUserLogado)
            {
                // Only the two topics subscribed for the current user, "CodigoAdm-Codigo" and
                // "CodigoAdm", are acted on; other topics are only logged.
                if (e.ApplicationMessage.Topic == UtilAmbiente.UserLogado.CodigoAdm.ToString() + "-" + UtilAmbiente.UserLogado.Codigo.ToString() || e.ApplicationMessage.Topic == UtilAmbiente.UserLogado.CodigoAdm.ToString())
                {
                    if (!String.IsNullOrEmpty(Encoding.UTF8.GetString(e.ApplicationMessage.Payload)))
                    {
                        try
                        {
                            // The default reply has type "status" and carries the received payload
                            // unchanged.
                            ResponseMqtt response = new ResponseMqtt { codadmin = UtilAmbiente.UserLogado.CodigoAdm, codusuario = UtilAmbiente.UserLogado.Codigo, tipo = "status", response = Encoding.UTF8.GetString(e.ApplicationMessage.Payload) };
                            // A payload that is not valid JSON makes this throw; the catch logs
                            // and rethrows, and nothing is queued.
                            ResponseMqtt payload = JsonConvert.DeserializeObject<ResponseMqtt>(Encoding.UTF8.GetString(e.ApplicationMessage.Payload));
                            // A "push" message is handed to the remote-notification processor
                            // under the label "SNS" before anything is queued, and that call
                            // blocks until it finishes.
                            if (payload != null && payload.tipo == "push")
                            {
                                UtilNotificacaoRemota.ProcessaDadosDoServidorAsync(new System.Collections.Generic.List<string> { Encoding.UTF8.GetString(e.ApplicationMessage.Payload) }, "SNS").ConfigureAwait(true).GetAwaiter().GetResult();
                                response.tipo = payload.tipo;
                                var responseMessage = Encoding.UTF8.GetString(e.ApplicationMessage.Payload);
                                // For a push, the raw payload is also echoed to
                                // "geral-push-return", so a push queues two messages and any other
                                // JSON message queues one.
                                var message = new MqttApplicationMessageBuilder().WithTopic("geral-push-return").WithPayload(responseMessage).Build();
                                messagesToSend.Enqueue(message);
                            }
                            var payloadResponse = JsonConvert.SerializeObject(response, Newtonsoft.Json.Formatting.None);
                            var _message = new MqttApplicationMessageBuilder().WithTopic("geral").WithPayload(payloadResponse).Build();
                            // Replies are queued and not published here, so StartPublishingLoop
                            // sends them later, even after a reconnect.
                            messagesToSend.Enqueue(_message);
                        }
                        catch (Exception ex)
                        {
                            UtilExcessao.TrateExcessao(ex, false);
                            // Rethrowing sends the exception back into the client's receive
                            // handler.
                            throw;
                        }
                    }
                }
            }

            return Task.CompletedTask;
        }

        private async Task MqttClient_DisconnectedAsync(MqttClientDisconnectedEventArgs e)
        {
            // The handler waits for the whole reconnect attempt, so the disconnect event completes
            // only after ConnectAsync returns.
            await Task.Run(async () =>
            {
                //Tenta reconectar no máximo uma vez a cada 30 segundos
                if (DateTime.Now > LastDisconnected.AddSeconds(30) && !LastCheckConnection)
                {
                    // Example: if the last throttled attempt ended at t=0, a disconnect at t=20s
                    // is ignored and one at t=31s reconnects, provided no other attempt holds the
                    // flag.
                    LastCheckConnection = true;
                    await ConnectAsync().ConfigureAwait(false);
                    LastCheckConnection = false;
                    // LastDisconnected is the time this attempt ended, whether or not it
                    // succeeded, so the next 30-second window counts from here.
                    LastDisconnected = DateTime.Now;
                }
            });
        }

        #endregion
    }
}
