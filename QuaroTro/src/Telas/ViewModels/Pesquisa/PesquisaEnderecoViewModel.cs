/*
 * Searches for addresses either by typed text or from the device's GPS position, and hands the
 * chosen one to EnderecoSelecionado. The page toggles between a search mode and a result mode
 * through ConfigureParaPesquisa and ConfigureParaResultado. These set the visible panels, the
 * second button's text and isPesquisa, and LimpeOuPesquise uses that flag to decide whether the
 * button searches or clears. PosConstrutor must run after Navegacao is assigned. Work shown under
 * a progress indicator returns its result through a TaskCompletionSource filled inside the
 * callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Threading.Tasks;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Util;
using CydaTro.Objetos;
using CydaTro.Servicos;
using CydaTro;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;

namespace QuaroTro.Telas.ViewModels.Pesquisa

{
    public class PesquisaEnderecoViewModel : BaseViewModel, INavegacaoView
    {
        string _TextoPesquisa;
        bool _ShowInfo;
        bool _ShowResultado;
        bool _HabilitaCampoBusca;
        bool _HabilitaEstouNoLocal;

        public NavegacaoViewModel Navegacao
        {
            get;
            set;
        }

        public Action<Endereco> EnderecoSelecionado { get; set; }
        public string TextoPesquisa
        {
            get { return _TextoPesquisa; }
            set
            {
                SetProperty(ref _TextoPesquisa, value);
            }

        }

        public bool ShowInfo
        {
            get { return _ShowInfo; }
            set { SetProperty(ref _ShowInfo, value); }
        }
        public bool ShowResultado
        {
            get { return _ShowResultado; }
            set { SetProperty(ref _ShowResultado, value); }
        }
        public bool HabilitaCampoBusca
        {
            get => _HabilitaCampoBusca;
            set => SetProperty(ref _HabilitaCampoBusca, value);
        }
        public bool HabilitaEstouNoLocal
        {
            get => _HabilitaEstouNoLocal;
            set => SetProperty(ref _HabilitaEstouNoLocal, value);
        }

        public ObservableCollection<CelulaGenericaViewModel> ItensResultado { get; set; }
        public Command EstouNoLocal => new Command(UseLocalizacaoAtual);
        /// <summary>
        /// Last known position, used to resolve the "Localização atual" suggestion into a real
        /// address.
        /// </summary>
        private Gps PosicaoAtual { get; set; }

        public PesquisaEnderecoViewModel(Gps Posicao)
        {
            PosicaoAtual = Posicao;
            ItensResultado = new ObservableCollection<CelulaGenericaViewModel>();
        }
        /// <summary>
        /// Ordinary results ask for an optional complement, which replaces Complemento only when it
        /// is non-empty. The current-location entry is first resolved from PosicaoAtual; if that
        /// yields null, nothing is reported. Coordinates fall back to 0 when PosicaoAtual is null.
        /// </summary>
        public async void TrateEnderecoSelecionado(Endereco E)
        {
            if (!E.ehSugestaoDeLocalizacaoAtual)
            {
                var ComplementoEscolhido = await UtilPopup.ShowComplementoEndereco();
                if (!string.IsNullOrEmpty(ComplementoEscolhido))
                {
                    E.Complemento = ComplementoEscolhido;
                }
                EnderecoSelecionado?.Invoke(E);
                return;
            }

            var EnderecoPosicaoAtual = await UtilEnderecoMobile.Instancia.InformeEndereco(PosicaoAtual);
            if (EnderecoPosicaoAtual != null)
            {
                EnderecoPosicaoAtual.Latitude = PosicaoAtual?.Latitude ?? 0;
                EnderecoPosicaoAtual.Longitude = PosicaoAtual?.Longitude ?? 0;
                EnderecoSelecionado?.Invoke(EnderecoPosicaoAtual);
            }
        }
        /// <summary>
        /// Checks the location permission and asks for it only when it was denied. Suggestions are
        /// loaded when permission was granted either beforehand or by that request; any other
        /// status leaves the screen unchanged.
        /// </summary>
        public async void UseLocalizacaoAtual()
        {
            try
            {
                var Status = await UtilPermissao.Instancia.ObtenhaStatusPermissao<LocationPermission>(Permission.Location);
                var plan = false;

                if (Status == PermissionStatus.Denied)
                {
                    plan = await UtilPermissao.Instancia.SolicitePermissao<LocationPermission>(Permission.Location, "Para continuar é necessário que seja permitido o uso da localização.");
                }
                if (plan || Status == PermissionStatus.Granted)
                {
                    var Enderecos = await GetEnderecosParaSugestao();

                    UtilTrace.Instancia.TraceAcao("Pesquisa de endereço/Pesquise por latitude ou longitude");

                    if (Enderecos != null)
                    {
                        await MostreEnderecosAsync(Enderecos, true);
                    }
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }


        }

        /// <summary>
        /// Same as UseLocalizacaoAtual, without any permission check.
        /// </summary>
        public async void UseLocalizacaoAtualNovo()
        {
            try
            {
                var Enderecos = await GetEnderecosParaSugestao();

                UtilTrace.Instancia.TraceAcao("Pesquisa de endereço/Pesquise por latitude ou longitude");

                if (Enderecos != null)
                {
                    await MostreEnderecosAsync(Enderecos, true);
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }
        /// <summary>
        /// Clears PosicaoAtual so that a fresh GPS reading is taken. With a position, it returns
        /// reverse-geocoded addresses; without one, it returns only the generic current-location
        /// entry.
        /// </summary>
        private async Task<List<Endereco>> GetEnderecosParaSugestao()
        {
            var Ret = new TaskCompletionSource<List<Endereco>>();
            PosicaoAtual = null;

            await UtilProgressao.InvokeShowAsync(async () =>
            {
                await Task.CompletedTask;

                PosicaoAtual = PosicaoAtual ?? await GpsForms.Instancia.GetPosicaoAtual(false, false, true);
                if (PosicaoAtual!=null)
                {
                    var Enderecos = await GpsToEnderecoAsync(PosicaoAtual);
                    Ret.TrySetResult(Enderecos);
                }
                else {
                    var EnderecoGenerico = new Endereco() { NomeLocal = "Localização atual", ehSugestaoDeLocalizacaoAtual = true };
                    Ret.TrySetResult(new List<Endereco>() { EnderecoGenerico });
                }
            });

            return await Ret.Task;
        }
        /// <summary>
        /// A failed lookup is handled here and still returns a list. The current-location entry is
        /// always put first, so a failure yields a single entry.
        /// </summary>
        private async Task<List<Endereco>> GpsToEnderecoAsync(Gps G)
        {

            var ListaRet = new List<Endereco>();
            try
            {
                ListaRet = await AmbienteForms.Instancia.PesquiseEnderecoAsync(G.Latitude, G.Longitude);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }

            ListaRet.Insert(0, new Endereco() { NomeLocal = "Localização atual", ehSugestaoDeLocalizacaoAtual = true });
            return ListaRet;
        }

        public void PosConstrutor()
        {
            // The second button runs LimpeOuPesquise; its text is set by the mode methods.
            Navegacao.SegundoBotao = new Command(LimpeOuPesquise);
            Navegacao.VisibilidadeSegundoBotao = true;
            ConfigureParaPesquisa();
        }

        private void ConfigureParaPesquisa()
        {
            Navegacao.TextoSegundoBotao = "Pesquisar";
            ShowInfo = true;
            ShowResultado = false;
            TextoPesquisa = "";
            HabilitaCampoBusca = true;
            HabilitaEstouNoLocal = true;
        }
        private void ConfigureParaResultado()
        {
            Navegacao.TextoSegundoBotao = "Limpar";
            // Keeps the toggle in step when results arrive from the location button, so the next
            // tap of the second button clears instead of searching.
            isPesquisa = true;
            ShowInfo = false;
            ShowResultado = true;
            HabilitaCampoBusca = false;
            HabilitaEstouNoLocal = false;
        }

        private bool isPesquisa { get; set; }
        /// <summary>
        /// The second button toggles between searching and clearing. When the text is empty or the
        /// search finds nothing, the flag is set back to false. The next tap then searches again.
        /// </summary>
        private async void LimpeOuPesquise()
        {
            isPesquisa = !isPesquisa;

            if (isPesquisa)
            {
                if (!string.IsNullOrEmpty(TextoPesquisa))
                {
                    var Pesquisou = await PesquiseEndereco();
                    if (!Pesquisou)
                    {
                        isPesquisa = false;
                    }
                }
                else
                {
                    isPesquisa = false;
                }

            }
            else
            {
                LimpeResultado();
            }

        }

        /// <summary>
        /// Returns true only when the text search found at least one address. Any exception is
        /// reported as a lack of internet and returns false.
        /// </summary>
        private async Task<bool> PesquiseEndereco()
        {
            var Ret = new TaskCompletionSource<bool>();
            bool Pesquisou = false;

            await UtilProgressao.InvokeShowAsync(async () =>
            {
                await Task.CompletedTask;
                try
                {
                    var Enderecos = await AmbienteForms.Instancia.PesquiseEnderecoAsync(TextoPesquisa);

                    Pesquisou = Enderecos.Count > 0;
                    await MostreEnderecosAsync(Enderecos);
                }
                catch (Exception)
                {
                    UtilDisplayAlert.ShowAlertSemInternet();
                    Pesquisou = false;
                }
                Ret.TrySetResult(Pesquisou);
            });

            return await Ret.Task;
        }

        /// <summary>
        /// With results, the list is replaced and the page switches to result mode. With none, an
        /// alert is shown and the mode stays as it was. The tip about adding details is left out
        /// for position-based searches.
        /// </summary>
        private async Task MostreEnderecosAsync(List<Endereco> Enderecos, bool ehPosicaoAtual = false)
        {
            if (Enderecos.Count > 0)
            {
                var Cells = UtilCelula.Instancia.EnderecoToListCell(Enderecos);
                await ItensResultado.ClearSafeAsync();

                foreach (var c in Cells)
                {
                    await ItensResultado.AddSafeAsync(c);
                }
                ConfigureParaResultado();
            }
            else
            {
                var Msg = new StringBuilder();
                Msg.AppendLine("Nenhum resultado encontrado");
                Msg.AppendLine("");
                if (!ehPosicaoAtual)
                {
                    Msg.AppendLine("Dica: coloque o máximo de informações possíveis como CEP, número, etc.");
                }

                await UtilDisplayAlert.DisplayAlertOk(Msg.ToString(), false);
            }
        }

        /// <summary>
        /// Returns to search mode, which also empties the search text, and clears the results.
        /// </summary>
        private void LimpeResultado()
        {
            ConfigureParaPesquisa();
            ItensResultado.ClearSafeAsync();
        }

        public void Reload(Enumeradores.Reload r, object o)
        {

        }
    }
}
