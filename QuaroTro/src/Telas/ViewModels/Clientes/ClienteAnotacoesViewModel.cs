/*
 * Lists a client's notes page by page, fetching each page from the client service on a background
 * task and appending it to the bound collection. The constructor loads the first page and
 * registers the reload callback. PagineAsync loads another page only when it is passed the last
 * note in the list, under a static lock shared by every instance. Creating and opening a note both
 * push the same detail view, with or without a note.
 */
using System;
using System.Threading;
using Xamarin.Forms;
using CydaTro.Objetos;
using CydaTro.Servicos;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.Views;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using CydaTro.ObjetosJSON;
using QuaroTro.Util;
using QuaroTro.Telas.ViewModels.Clientes;
using QuaroTro.Telas.Views.Cliente;
using System.Collections.Generic;

namespace QuaroTro.Telas.ViewModels.Clientes
{
    public class ClienteAnotacoesViewModel : BaseViewModel
    {
        #region Atributos
        /// <summary>
        /// Static, so paging is serialized across every instance. WaitAsync's result is not
        /// checked, so after a minute the call goes on either way.
        /// </summary>
        private static readonly TimeSpan LockPTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockP = new SemaphoreSlim(1);

        private bool _ShowInfo;
        #endregion

        #region Propriedades
        private Cliente Cliente { get; set; }

        public ClienteAnotacoesViewModel(Cliente C)
        {
            Cliente = C;

            //screen elements
            itemAnotacoes = new ObservableCollection<CelulaAnotacaoClienteViewModel>();

            // Static callback: each instance replaces the handler, so only the list opened last
            // reloads from page zero when it fires and a closed one is not kept alive by it.
            ClienteAnotacaoShowViewModel.Reload = async () =>
            {
                Paginacao = 0;
                await itemAnotacoes.ClearSafeAsync();
                MostreAnotacoes();
            };

            //carrega a tela pela primeira vez
            MostreAnotacoes();
        }

        public ObservableCollection<CelulaAnotacaoClienteViewModel> itemAnotacoes { get; set; }
        public bool ShowInfo
        {
            get { return _ShowInfo; }
            set { SetProperty(ref _ShowInfo, value); }
        }
        /// <summary>
        /// Expression-bodied, so every read of these properties builds a new Command.
        /// </summary>
        public Command Pesquise => new Command(() => PesquiseAnotacao());
        public Command NovaAnotacao => new Command(() => SalveNovaAnotacao());
        /// <summary>
        /// Index of the next page to request; it grows only when a page returns notes.
        /// </summary>
        private int Paginacao { get; set; } = 0;
        #endregion

        #region Métodos

        /// <summary>
        /// A is the note whose cell was reached. Only the list's last note loads more: with notes
        /// X, Y, Z, passing Z fetches the next page and passing Y does nothing. An empty list also
        /// does nothing.
        /// </summary>
        public async Task PagineAsync(AnotacaoCliente A)
        {
            await LockP.WaitAsync(LockPTimeout);
            try
            {
                if (itemAnotacoes.Count > 0)
                {
                    AnotacaoCliente A2 = itemAnotacoes[itemAnotacoes.Count - 1].Anotacao;
                    if (A.CodigoInterno.Equals(A2.CodigoInterno))
                    {
                        // Awaited, so the lock is held until the page arrives and a second call
                        // sees the new last item.
                        await CarregueAnotacoesAsync();
                    }
                }
            }
            finally
            {
                LockP.Release();
            }
        }

        /// <summary>
        /// Async void so the constructor and the reload callback can start a load without awaiting
        /// it; errors are caught inside CarregueAnotacoesAsync.
        /// </summary>
        private async void MostreAnotacoes()
        {
            await CarregueAnotacoesAsync();
        }

        /// <summary>
        /// The service call runs on a thread-pool thread, so the list and ShowInfo are updated from
        /// that thread.
        /// </summary>
        private Task CarregueAnotacoesAsync()
        { 
            return Task.Run(
                () =>
                {
                    try
                    {
                        // Requests every note type for the current page with an empty search text.
                        List<AnotacaoCliente> anotacoes = ServicoDeCliente.ObtenhaServico().ObtenhaAnotacoes(Cliente.CodigoAbsoluto, Enumeradores.FiltroTipoAnotacao.Todas, Paginacao, "");
                        // An empty page shows the info message only when nothing was loaded yet. A
                        // later empty page leaves Paginacao unchanged, so the next call asks for
                        // the same page again.
                        if (anotacoes.Count > 0)
                        {
                            Paginacao++;
                            List<CelulaAnotacaoClienteViewModel> cells = UtilCelula.Instancia.AnotacoesToListCell(anotacoes);
                            itemAnotacoes.AddRangeSafe(cells);
                        }
                        else ShowInfo = Paginacao.Equals(0);
                    }
                    catch (Exception e)
                    {
                        // Errors are shown on screen and Paginacao stays unchanged, so a later
                        // call retries the same page.
                        UtilEx.MostreExTela(e);
                    }
                }
                );

        }

        public void MostreAnotacao(AnotacaoCliente A)
        {
            ShowAnotacao(A);
        }

        private async void PesquiseAnotacao()
        {
            UtilTrace.Instancia.TraceAcao("Cliente/Pesquisa anotação");
            await VelneviaNavegacao.PushNavegacao<ClienteAnotacoesPesquisaViewModel, ClienteAnotacoesPesquisaView>(true, Cliente);
        }

        private void SalveNovaAnotacao()
        {
            ShowAnotacao();
        }

        /// <summary>
        /// A null note opens the detail view for writing a new note.
        /// </summary>
        private async void ShowAnotacao(AnotacaoCliente A = null)
        {
            await VelneviaNavegacao.PushNavegacao<ClienteAnotacaoShowViewModel, ClienteAnotacaoShowView>(true, Cliente, A);
        }
        #endregion
    }
}
