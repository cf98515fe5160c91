using CydaTro;
using CydaTro.Mapeadores;
using CydaTro.Objetos;
using CydaTro.Servicos;
using FenraVex.Interfaces;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using QuaroTro.Controladores;
using QuaroTro.Services;
using QuaroTro.Telas.ViewModels.Lembrete;
using QuaroTro.Telas.Views.Lembrete;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace QuaroTro.Util
{
    /// <summary>
    /// Ponte do app com a plataforma: repassa aos controladores registrados no DependencyService.
    /// Cada chamada à plataforma é ignorada enquanto o DependencyService não está disponível.
    /// </summary>
    public class AmbienteForms
    {
        private static AmbienteForms _Instancia;
        private static readonly HttpClient ClienteHttp = new HttpClient();

        public static AmbienteForms Instancia
        {
            get
            {
                if (_Instancia == null)
                    _Instancia = new AmbienteForms();

                return _Instancia;
            }
        }

        private IControladorDeAmbiente ControladorDeAmbiente => DependencyService.Get<IControladorDeAmbiente>();
        private IControladorDoAparelho ControladorDoAparelho => DependencyService.Get<IControladorDoAparelho>();
        private bool PodeUsarPlataforma => UtilDependencyService.Instancia.isSafe;

        public string NomeVersaoApp => PodeUsarPlataforma ? ControladorDeAmbiente.NomeVersaoApp : string.Empty;

        public string VersaoSo => PodeUsarPlataforma ? ControladorDoAparelho.VersaoOs : string.Empty;

        public bool ehXiaomi => PodeUsarPlataforma && ControladorDeAmbiente.ehXiaomi();

        public void InicieAmbiente()
        {
            if (PodeUsarPlataforma)
                ControladorDeAmbiente.InicieAmbiente();
        }

        public void RegistreSns()
        {
            if (PodeUsarPlataforma)
                ControladorDeAmbiente.RegistreSns();
        }

        public void FecheNotificacoesVelnevia()
        {
            if (PodeUsarPlataforma)
                ControladorDeAmbiente.FecheNotificacoesVelnevia();
        }

        public void ShowStatusBar(bool Mostra)
        {
            if (PodeUsarPlataforma)
                ControladorDeAmbiente.ShowStatusBar(Mostra);
        }

        public void StartRastreioIOS()
        {
            if (PodeUsarPlataforma)
                ControladorDeAmbiente.StartRastreioIOS();
        }

        public void AbraConfiguracoesAutoStartXiaomi()
        {
            if (PodeUsarPlataforma)
                ControladorDeAmbiente.AbraConfiguracaoXiaomi();
        }

        public bool FacaLigacao(string Numero)
        {
            return PodeUsarPlataforma && ControladorDeAmbiente.FacaLigacao(Numero);
        }

        public async Task<FileInfo> PickFile()
        {
            if (PodeUsarPlataforma)
                return await ControladorDeAmbiente.PickFile();
            return null;
        }

        /// <summary>
        /// Abre o arquivo do aparelho; se ele não existe mais, abre a url de onde veio
        /// </summary>
        public async Task<bool> OpenFile(string FullPath, string Url)
        {
            if (!string.IsNullOrWhiteSpace(FullPath) && File.Exists(FullPath) && PodeUsarPlataforma)
            {
                if (await ControladorDeAmbiente.OpenFile(FullPath))
                    return true;
            }

            if (!string.IsNullOrWhiteSpace(Url))
            {
                await Launcher.OpenAsync(new Uri(Url));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reconhecimento de voz: o texto falado vai depois do texto atual, limitado ao tamanho
        /// máximo. Retorna vazio quando nada foi falado.
        /// </summary>
        public async Task<string> FalaToText(int TamanhoMaximo, string TxtPrompt, string TextoAtual)
        {
            if (!PodeUsarPlataforma)
                return string.Empty;

            var falado = await ControladorDoAparelho.FalaToText(TxtPrompt);

            if (string.IsNullOrWhiteSpace(falado))
                return string.Empty;

            var texto = string.IsNullOrWhiteSpace(TextoAtual) ? falado.Trim() : TextoAtual.TrimEnd() + " " + falado.Trim();

            return texto.Length > TamanhoMaximo ? texto.Substring(0, TamanhoMaximo) : texto;
        }

        public async Task<List<Endereco>> PesquiseEnderecoAsync(string Texto)
        {
            if (PodeUsarPlataforma)
                return await ControladorDeAmbiente.PesquiseEnderecoByTextoAsync(Texto) ?? new List<Endereco>();
            return new List<Endereco>();
        }

        public async Task<List<Endereco>> PesquiseEnderecoAsync(double Latitude, double Longitude)
        {
            if (PodeUsarPlataforma)
                return await ControladorDeAmbiente.PesquiseEnderecoByLatLongAsync(Latitude, Longitude) ?? new List<Endereco>();
            return new List<Endereco>();
        }

        /// <summary>
        /// Abre a navegação até o ponto no aplicativo de mapas
        /// </summary>
        public async Task Navegue(double Latitude, double Longitude, string Nome)
        {
            var destino = string.Format(CultureInfo.InvariantCulture, "{0},{1}", Latitude, Longitude);
            await Launcher.OpenAsync(new Uri("https://www.google.com/maps/dir/?api=1&travelmode=driving&destination=" + destino));
        }

        public async Task MostreNoMapa(double Latitude, double Longitude)
        {
            var ponto = string.Format(CultureInfo.InvariantCulture, "{0},{1}", Latitude, Longitude);
            await Launcher.OpenAsync(new Uri("https://www.google.com/maps/search/?api=1&query=" + ponto));
        }

        public async void AbraWhatsApp(string Fone)
        {
            try
            {
                var numero = new string((Fone ?? string.Empty).Where(char.IsDigit).ToArray());
                await Launcher.OpenAsync(new Uri("https://wa.me/" + numero));
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
            }
        }

        public async void AbraLojaToUpdate()
        {
            try
            {
                var pacote = PodeUsarPlataforma ? ControladorDeAmbiente.NomeDoPacote : string.Empty;
                await Launcher.OpenAsync(new Uri("https://play.google.com/store/apps/details?id=" + pacote));
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
            }
        }

        /// <summary>
        /// True quando o aparelho Android está otimizando a bateria do app (o aviso deve aparecer)
        /// </summary>
        public Task<bool> GetStatusOtimizacaoBateriaAndroid()
        {
            if (Device.RuntimePlatform != Device.Android || !PodeUsarPlataforma)
                return Task.FromResult(false);

            return Task.FromResult(!DependencyService.Get<IControladorPermissoes>().IgnoraOtimizacaoDeBateria());
        }

        /// <summary>
        /// True quando as notificações push do app estão desativadas no Android
        /// </summary>
        public Task<bool> GetStatusNotificacaoPushDesativadaAndroid()
        {
            if (Device.RuntimePlatform != Device.Android || !PodeUsarPlataforma)
                return Task.FromResult(false);

            return Task.FromResult(!DependencyService.Get<IControladorPermissoes>().PermissaoNotificacaoAtivada());
        }

        /// <summary>
        /// Mostra a tela de nova versão quando há versão nova na loja e chegou a data de avisar
        /// </summary>
        public void NotifiqueNovaVersaoApp()
        {
            if (UtilAmbiente.Logado && UtilAmbiente.Ambiente != null && UtilAmbiente.Ambiente.NotificaNovaVersao)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await VelneviaNavegacao.PushNavegacao<NovaVersaoAppViewModel, NovaVersaoAppView>(true);
                });
            }
        }

        /// <summary>
        /// Monta o container de serviços do app (MQTT e tratamento de exceções); só na primeira vez
        /// </summary>
        public void ConfigureServices()
        {
            if (ServiceLocator.ServiceProvider != null)
                return;

            var servicos = new ServiceCollection();
            servicos.AddSingleton<MqttService>();
            servicos.AddSingleton<IMqttServiceFacade, MqttServiceFacade>();
            servicos.AddSingleton<MapeadorDeExcessao>();
            servicos.AddSingleton<UtilSync>();
            servicos.AddSingleton<CydaTro.WebServiceSoap.WebServiceGps>();
            servicos.AddSingleton<ServicoDeTarefa>();

            ServiceLocator.ServiceProvider = servicos.BuildServiceProvider();
            UtilExcessao.Configure(ServiceLocator.ServiceProvider);
            // A sincronização, o GPS e as tarefas recebem a fachada do MQTT no construtor
            ServiceLocator.ServiceProvider.GetRequiredService<UtilSync>();
            ServiceLocator.ServiceProvider.GetRequiredService<CydaTro.WebServiceSoap.WebServiceGps>();
            ServiceLocator.ServiceProvider.GetRequiredService<ServicoDeTarefa>();
        }

        /// <summary>
        /// Registra a auditoria do logoff, sai do ambiente e volta para a tela de login
        /// </summary>
        public async Task EfetueLogOff(Enumeradores.MotivoLogOff Motivo)
        {
            var auditoria = await UtilPick.Instancia.ObterAuditoriaLogoffAsync();
            if (auditoria != null)
            {
                await ServicoDeAuditoriaApp.ObtenhaServico().SalveAuditoriaLogoffAsync(auditoria);
            }

            UtilAmbiente.EfetueLogOff(Motivo);

            if (PodeUsarPlataforma)
            {
                ControladorDeAmbiente.LogOff();
                ControladorDeAmbiente.SignalROff();
            }

            App.Logoff?.Invoke();
        }

        /// <summary>
        /// Envia o banco de dados do aparelho para o suporte
        /// </summary>
        public async Task EnvieDB3Async()
        {
            using (var arquivo = new FileStream(UtilBD.ArquivoBDFull, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                var url = await UtilAwsS3.UploadFileAsync(arquivo, Enumeradores.AnexoPara.BdApp, ".db3");

                if (string.IsNullOrEmpty(url))
                    throw new Exception("Não foi possível enviar os dados para o suporte");
            }
        }

        /// <summary>
        /// Apaga os arquivos temporários de anexos e downloads dos dias anteriores
        /// </summary>
        public void LimpeAnexos()
        {
            try
            {
                foreach (var pasta in new[] { Enumeradores.DiretorioTemp.Arquivos, Enumeradores.DiretorioTemp.Downloads })
                {
                    var diretorio = new DirectoryInfo(Path.Combine(UtilDiretorio.DiretorioRaiz, pasta.ToString()));
                    if (!diretorio.Exists)
                        continue;

                    foreach (var arquivo in diretorio.GetFiles().Where(a => a.LastWriteTime < DateTime.Today))
                    {
                        arquivo.Delete();
                    }
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, true);
            }
        }

        /// <summary>
        /// Guarda o contexto da foto que está sendo tirada (origem, tarefa e estado do aparelho),
        /// lido na próxima abertura do app caso ele seja fechado no meio da captura
        /// </summary>
        public static void CrieContexto(Enumeradores.FotoBy Origem, int ChaveInterna, string ObjetoJson = null)
        {
            try
            {
                var ambiente = UtilDependencyService.Instancia.isSafe ? DependencyService.Get<IControladorDeAmbiente>() : null;
                var contexto = new ContextoFoto
                {
                    ChaveInterna = ChaveInterna,
                    Origem = Origem,
                    ArmazenamentoLivre = ambiente?.ObterArmazenamentoLivre() ?? 0,
                    MemoriaHeapMaxima = ambiente?.ObterMemoriaHeapMaxima() ?? 0,
                    MemoriaHeapDisponivel = ambiente?.ObterMemoriaHeapDisponivel() ?? 0,
                    Conexao = Connectivity.NetworkAccess.ToString(),
                    ObjetoJson = ObjetoJson
                };

                ContextoFoto.Del();
                using (var db = new AppDb())
                {
                    db.Insert(contexto);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, true);
            }
        }

        /// <summary>
        /// Envia o arquivo para a url pré-assinada do armazenamento (PUT)
        /// </summary>
        public static async Task<bool> UploadAsync(string Url, Stream Arquivo)
        {
            using (var conteudo = new StreamContent(Arquivo))
            {
                var resposta = await ClienteHttp.PutAsync(Url, conteudo);
                return resposta.IsSuccessStatusCode;
            }
        }

        /// <summary>
        /// Lê uma claim do token de autenticação (JWT); null quando não há token ou claim
        /// </summary>
        public static string ObterClaim(string Token, string Claim)
        {
            var partes = Token?.Split('.');
            if (partes == null || partes.Length < 2)
                return null;

            var payload = partes[1].Replace('-', '+').Replace('_', '/');
            payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');

            var json = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(payload)));
            return json[Claim]?.ToString();
        }
    }
}
