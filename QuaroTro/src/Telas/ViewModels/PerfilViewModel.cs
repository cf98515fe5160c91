using QuaroTro.Controladores;
using QuaroTro.Telas.Views;
using QuaroTro.Telas.Views.Perfil;
using QuaroTro.Util;
using CydaTro.Objetos;
using CydaTro.Servicos;
using CydaTro.WebServiceSoap;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using QuaroTro.Telas.ViewModels.Perfil;
using CydaTro;
using FenraVex.Utilidades;
using QuaroTro.Telas.ViewModels.Interfaces;

namespace QuaroTro.Telas.ViewModels
{
    /// <summary>
    /// ViewModel tela de perfil do usuário
    /// </summary>
    public class PerfilViewModel : BaseViewModel, INavegacaoView
    {
        private string _NomeUser;
        private string _CargoUser;
        private string _Login;
        private ImageSource _Imagem;
        private bool _MostraFotoPick;
        private bool _MostraFotoFA;

        private bool _alterandoFoto;
       
        /// <summary>
        /// Construtor
        /// </summary>
        public PerfilViewModel()
        {
            Start();
        }

        /// <summary>
        /// Define a navegação gerada para a View de navegação
        /// </summary>
        public NavegacaoViewModel Navegacao { get; set; }

        /// <summary>
        /// Define o comando para a acão de trocar a foto
        /// </summary>
        public Command TrocaFoto
        {
            get
            {
                return new Command(AltereFotoPerfil);
            }
        }

        /// <summary>
        /// Define o comando para a ação de mostrar o ponto enviado para o servidor
        /// </summary>
        public Command ShowPontoBase
        {
            get
            {
                return new Command(MostrePontoBase);
            }
        }

        /// <summary>
        /// Define o comando para forçar nova sincronia do usuario
        /// </summary>
        public Command ForcaNovaSync
        {
            get
            {
                return new Command(ForcaSyncUsuario);
            }
        }

        /// <summary>
        /// Define o nome do usuário
        /// </summary>
        public string NomeUser
        {
            get { return _NomeUser; }
            set { SetProperty(ref _NomeUser, value); }
        }


        /// <summary>
        /// Define o nome do cargo do usuário
        /// </summary>
        public string CargoUser
        {
            get { return _CargoUser; }
            set { SetProperty(ref _CargoUser, value); }
        }


        /// <summary>
        /// Define o login do usuário
        /// </summary>
        public string Login
        {
            get { return _Login; }
            set { SetProperty(ref _Login, value); }
        }

        /// <summary>
        /// Define a imagem do usuário
        /// </summary>
        public ImageSource Imagem
        {
            get { return _Imagem; }
            set { SetProperty(ref _Imagem, value); }
        }

        /// <summary>
        /// Mostra foto do picker
        /// </summary>
        public bool MostraFotoPick
        {
            get { return _MostraFotoPick; }
            set { SetProperty(ref _MostraFotoPick, value); }
        }

        /// <summary>
        /// Mostra foto com as iniciais do user no lugar
        /// </summary>
        public bool MostraFotoFA
        {
            get { return _MostraFotoFA; }
            set { SetProperty(ref _MostraFotoFA, value); }
        }

        /// <summary>
        /// Define os dados para a barra de navegação
        /// </summary>
        public void PosConstrutor()
        {
            // Navegacao must be assigned before this is called, or it throws
            // NullReferenceException. The constructor does not set it.
            Navegacao.TextoSegundoBotao = "Desconectar";
            Navegacao.SegundoBotao = new Command(Logoff);
        }

        /// <summary>
        /// Efetua o logoff do sistema
        /// </summary>
        private async void Logoff()
        {
            var Confirma = await UtilDisplayAlert.DisplayAlertYesNo("Deseja sair do sistema?", "Velnevia", "Sim", "Não");
            if (Confirma)
            {
                // The stored token and its expiry are removed before the logoff call, so they are
                // gone even if that call throws.
                SecureStorage.Remove("accessToken");
                SecureStorage.Remove("dataDeExpiracaoDoToken");
                try
                {
                    AmbienteForms.Instancia.FecheNotificacoesVelnevia();
                    await AmbienteForms.Instancia.EfetueLogOff(Enumeradores.MotivoLogOff.ViaApp);
                }
                catch (Exception ex)
                {
                    UtilExcessao.TrateExcessao(ex);
                }
            }

        }

        /// <summary>
        /// Inicia ViewModel e recupera dados basicos
        /// </summary>
        private void Start()
        {
            try
            {
                // Throws if no user is logged in. The catch shows the error, and the fields stay
                // empty.
                NomeUser = UtilAmbiente.UserLogado.NomeFormatado;
                CargoUser = UtilAmbiente.UserLogado.CargoFormatado;
                // The login is shown in lower case. A null login stays null.
                Login = UtilAmbiente.UserLogado.Login?.ToLowerInvariant();

                // Not awaited. The initials placeholder shows until the photo path resolves.
                ShowFotoAsync();
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        private async Task ShowFotoAsync()
        {
            // Shows the initials first. The placeholder remains if no photo path exists.
            ConfigureMostraFoto(true);

            var path = await UtilAmbiente.UserLogado.GetFotoPerfilPath();

            if (!string.IsNullOrEmpty(path)) {
                Imagem = ImageSource.FromFile(path);
                ConfigureMostraFoto(false);
            }

                
        }

        /// <summary>
        /// Configura folha de visibilidade da foto do usuario
        /// </summary>
        /// <param name="ShowFA">True para FA false para foto</param>
        private void ConfigureMostraFoto(bool ShowFA)
        {
            // The two flags are always set opposite to each other, so exactly one of the photo and
            // the initials is visible.
            if (ShowFA)
            {
                MostraFotoPick = false;
                MostraFotoFA = true;
            }
            else
            {
                MostraFotoPick = true;
                MostraFotoFA = false;
            }
        }

        /// <summary>
        /// Tenta mostrar a foto do usuario pelos dados em cache
        /// </summary>
        private bool ShowByLocal()
        {
            var user = UtilAmbiente.UserLogado;
            if (!string.IsNullOrEmpty(user.PathThumbFoto))
            {
                var file = new System.IO.FileInfo(user.PathThumbFoto);
                if (file.Exists)
                {
                    ConfigureMostraFoto(false);
                    Imagem = ImageSource.FromFile(file.FullName);
                    return true;

                }
            }

            return false;
        }

        /// <summary>
        /// Define o evento de clique para alterar foto
        /// </summary>
        private async void AltereFotoPerfil()
        {
            // A plain flag guards against a second tap while the picker or the upload is still
            // running.
            if (_alterandoFoto) return;

            try {
                UtilTrace.Instancia.TraceAcao("Perfil/Alterar foto");
                _alterandoFoto = true;

                var ret = await UtilPick.Instancia.PickImagem(
                                                                true,
                                                                true,
                                                                true,
                                                                "Escolha uma opção",
                                                                true,
                                                                true);

                if (ret != null && ret.Count > 0)
                {
                    // Only the first picked image is used, even if more are returned.
                    var img = ret.FirstOrDefault();

                    await ServicoDeUsuario.ObtenhaServico().AtualizeFotoPerfilAsync(img.CaminhoFull);
                    await ShowFotoAsync();
                    MenuPrincipalViewModel.ReloadFoto?.Invoke();
                }

            }
            catch (Exception ex)
            {

                UtilExcessao.TrateExcessao(ex);
                
                // The photo is reloaded after a failure too, so the profile and the main menu show
                // whatever photo is stored now.
                await ShowFotoAsync();
                MenuPrincipalViewModel.ReloadFoto?.Invoke();
               

            }
            finally
            {
                // Cleared on every path, including errors, so the button works again.
                _alterandoFoto = false;
            }
        }

        /// <summary>
        /// Inicia o navegador com a view de ponto base
        /// </summary>
        private async void MostrePontoBase()
        {
            await Util.VelneviaNavegacao.PushNavegacao<PerfilPontoBaseViewModel, PerfilPontoBaseView>(true);
        }

        /// <summary>
        /// Força nova sincronia das configurações do usuário com o servidor
        /// </summary>
        private async void ForcaSyncUsuario(object obj)
        {
            if (!isBusy)
            {
                isBusy = true;
               
                // The request runs off the UI thread. isBusy is reset whether the request succeeds
                // or fails.
                await Task.Run(async () =>
                {


                    try
                    {
                        await UtilProgressao.InvokeShowAsync(async () =>
                        {

                            UtilNewRelic.RecordBreadCrumb("ForcaSyncUsuario");
                            await WebServiceUsuario.ObtenhaConfigUsuario();
                        });


                        isBusy = false;
                    }
                    catch (Exception ex)
                    {
                        UtilEx.MostreExTela(ex);
                    }
                    finally
                    {
                        isBusy = false;
                    }


                });
            }
        }

        /// <summary>
        /// Recarrega a navegacao
        /// </summary>
        public void Reload(Enumeradores.Reload r, object o)
        {
            
        }
    }
}
