/*
 * Keeps an observable list of text cells that a view can bind to through itensView. The
 * constructor creates the list, then registers the new instance as Depuracao.Instancia before
 * calling Depuracao.Recarregar, so anything reached through that static already finds the list.
 * Adicionar wraps each text in a generic cell and appends it; Limpar empties the list on the main
 * thread.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Interfaces;
using CydaTro.Utilidades;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using QuaroTro.Util;

namespace QuaroTro.Telas.ViewModels.Sync
{
    public class ConsoleDeDepuracaoViewModel : BaseViewModel, INavegacaoView, IConsoleDeDepuracaoViewModel
    {
        private bool _ShowTeste;

        public ObservableCollection<CelulaGenericaViewModel> itensView { get; set; }

        #region propriedades 

        public bool showTeste
        {
            get { return _ShowTeste; }
            set { SetProperty(ref _ShowTeste, value); }
        }

        public NavegacaoViewModel Navegacao { get; set; }

        #endregion

        #region construtor

        public ConsoleDeDepuracaoViewModel()
        {
            itensView = new ObservableCollection<CelulaGenericaViewModel>();

            Depuracao.Instancia = this;
            Depuracao.Recarregar();

            _ShowTeste = true;
        }

        /// <summary>
        /// Navegacao must be assigned before this is called, or the first line throws; it blanks
        /// the second button's text and removes its action.
        /// </summary>
        public void PosConstrutor()
        {
            Navegacao.TextoSegundoBotao = string.Empty;
            Navegacao.SegundoBotao = null;
        }

        #endregion


        public async Task Adicionar(string info)
        {
            try
            {
                CelulaGenericaViewModel celulaCarregando = UtilCelula.Instancia.CrieCelulaGenerica("", "", info);

                // Any exception from building or adding the cell is caught and discarded, so
                // callers never see a failure from Adicionar.
                await itensView.AddSafeAsync(celulaCarregando);
            }
            catch (Exception)
            { }
        }

        public void Limpar()
        {
            // Clear is queued to the main thread rather than run at once, so the list may still
            // hold items when Limpar returns.
            Device.BeginInvokeOnMainThread(() => 
            {
                itensView.Clear();
            });
        }
    }
}
