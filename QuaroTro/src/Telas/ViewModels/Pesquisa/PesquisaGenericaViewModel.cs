/*
 * Holds the bindable state of a generic search page, such as the title, search text, placeholder,
 * button visibility and result cells. Its buttons are forwarded to Action properties supplied by
 * the owner, which decides what search, clear and the extra buttons do; this class only raises
 * them. PosConstrutor is called once Navegacao is set. It wires back navigation, hides the second
 * button and then runs the owner's PosContrutor hook.
 */
using System;
using System.Collections.ObjectModel;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Interfaces;
using Xamarin.Forms;

namespace QuaroTro.Telas.ViewModels.Pesquisa
{
    public class PesquisaGenericaViewModel : BaseViewModel, INavegacaoView
    {

        bool _isRefreshView;
        string _TextoPesquisa;
        string _TextoBotaoGenerico;
        bool _ShowBotaoGenerico;
        bool showBotaoSync;
        string _PlaceHolderPesquisa;
        bool _ShowInfo;
        public bool _HabilitaCampoBusca;
        string _Titulo;
        public NavegacaoViewModel Navegacao { get; set; }
        public ObservableCollection<CelulaGenericaViewModel> ItensView { get; set; }
        /// <summary>
        /// Each read creates a new Command that only invokes the matching Action; a null Action
        /// makes the tap do nothing.
        /// </summary>
        public Command CmdBotaoGenerico => new Command(CallBackBtoGenerico);
        public Command CmdNaoEncontrou => new Command(CallBackBtoNaoEncontrou);
        public Command CmdBotaoDownload => new Command(CallBackBtoDownload);
        public Action<string> PesquiseOuLimpe { get; set; }
        public Action ClickBotaoGenerico { get; set; }
        public Action ClickBotaoDownload { get; set; }
        public Action ClickNaoEncontrou { get; set; }
        public Action ClickVoltar { get; set; }

        public bool IsRefreshView
        {
            get { return _isRefreshView; }
            set { SetProperty(ref _isRefreshView, value); }
        }
        public string TextoPesquisa
        {
            get { return _TextoPesquisa; }
            set
            {
                SetProperty(ref _TextoPesquisa, value);
            }
        }
        public string TextoBotaoGenerico
        {
            get { return _TextoBotaoGenerico; }
            set
            {
                SetProperty(ref _TextoBotaoGenerico, value);
            }
        }
        public bool ShowBotaoGenerico
        {
            get { return _ShowBotaoGenerico; }
            set { SetProperty(ref _ShowBotaoGenerico, value); }
        }
        public bool ShowBotaoSync
        {
            get => showBotaoSync;
            set => SetProperty(ref showBotaoSync, value);
        }
        public string PlaceHolderPesquisa
        {
            get { return _PlaceHolderPesquisa; }
            set { SetProperty(ref _PlaceHolderPesquisa, value); }
        }
        public bool ShowInfo
        {
            get { return _ShowInfo; }
            set { SetProperty(ref _ShowInfo, value); }
        }
        public bool HabilitaCampoBusca
        {
            get => _HabilitaCampoBusca;
            set => SetProperty(ref _HabilitaCampoBusca, value);
        }
        public string Titulo
        {
            get { return _Titulo; }
            set
            {
                SetProperty(ref _Titulo, value);
            }
        }
        public Action PosContrutor { get; set; }

        /// <summary>
        /// Defaults are search enabled and the generic button hidden. showBotaoSync is written to
        /// the field directly, so no change notification is raised for it.
        /// </summary>
        public PesquisaGenericaViewModel()
        {
            ItensView = new ObservableCollection<CelulaGenericaViewModel>();
            PlaceHolderPesquisa = "Pesquisar";
            HabilitaCampoBusca = true;
            ShowBotaoGenerico = false;
            showBotaoSync = false;
            TextoBotaoGenerico = "";

        }
        public void AltereTextoSegundoBotao(string T)
        {
            Navegacao.TextoSegundoBotao = T;
        }
        public void PosConstrutor()
        {
            // Uses += so this handler is added to any back action already set rather than
            // replacing it.
            Navegacao.AcaoVoltar += (o) =>
            {
                ClickVoltar?.Invoke();
            };
            Navegacao.DesabiliteSegundoBotao();
            PosContrutor?.Invoke();
        }
        void CallBackBtoNaoEncontrou()
        {
            ClickNaoEncontrou?.Invoke();
        }
        void CallBackBtoGenerico()
        {
            ClickBotaoGenerico?.Invoke();
        }
        void CallBackBtoDownload()
        {
            ClickBotaoDownload?.Invoke();
        }
        /// <summary>
        /// Passes the current text to the owner, which chooses between searching and clearing.
        /// </summary>
        public void PesquisaLimpe()
        {
            PesquiseOuLimpe?.Invoke(TextoPesquisa);
        }

        public void Reload(Enumeradores.Reload r, object o)
        {

        }
    }
}
