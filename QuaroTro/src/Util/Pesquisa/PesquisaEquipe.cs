/*
 * Lets the user choose a team from a list the caller supplies, filtering it in memory by
 * description on the shared generic search page. Unlike the other searches here, loading is
 * awaited directly, with no background task or delay, and cells are added one at a time. Pesquise
 * waits for the first fill to finish before attaching the selection and back handlers. It then
 * returns the chosen EquipeApp, or null when the user goes back or an error occurs.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Pesquisa;
using QuaroTro.Telas.Views.Pesquisa;
using CydaTro.ObjetosJSON;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace QuaroTro.Util.Pesquisa
{
    public class PesquisaEquipe
    {
        public static PesquisaEquipe Instancia { get { return new PesquisaEquipe(); } }

        /// <summary>
        /// Holds the caller's list by reference. It is never copied, and the filter reads it on
        /// every search.
        /// </summary>
        List<EquipeApp> Equipes { get; set; }

        PesquisaGenericaView View { get; set; }
        public async Task<EquipeApp> Pesquise(List<EquipeApp> equipes)
        {
            try
            {
                Equipes = equipes;

                View = VelneviaNavegacao.ObtenhaView<PesquisaGenericaViewModel, PesquisaGenericaView>();
                await VelneviaNavegacao.PushNavegacao(View);
                // The async lambda lets the clear-and-fill run as awaited steps. Errors are caught
                // inside MostreEquipes.
                View.ViewModel.PesquiseOuLimpe = async (s) =>
                {
                    await PesquiseOuLimpe(s);
                };
                View.ViewModel.PlaceHolderPesquisa = "Nome da equipe";
                View.ViewModel.Titulo = "Equipes";
                View.ViewModel.ShowInfo = false;
                await MostreEquipes();
                return await AguardeCallBack();
            }
            catch (Exception ex)
            {
                ex.MostreExTela();
                return null;
            }
        }

        private Task<EquipeApp> AguardeCallBack()
        {
            var Result = new TaskCompletionSource<EquipeApp>();

            View.ViewModel.ClickVoltar = () =>
            {
                Result.TrySetResult(null);
            };

            View.ItemSelecionado = (t) =>
            {
                VelneviaNavegacao.Voltar(true);
                Result.TrySetResult((EquipeApp)t);
            };
            return Result.Task;
        }

        private async Task PesquiseOuLimpe(string TextoFiltro)
        {
            if (string.IsNullOrEmpty(TextoFiltro))
            {
                await Limpe();
                return;
            }
            else
                await MostreEquipes(TextoFiltro);
        }

        private async Task Limpe()
        {
            View.ViewModel.TextoPesquisa = "";
            View.ViewModel.ShowInfo = false;
            await MostreEquipes();
        }

        private async Task MostreEquipes(string txtFiltro = "")
        {
            try
            {
                await View.ViewModel.ItensView.ClearSafeAsync();
                // With no filter, every team from the caller's list is shown.
                List<EquipeApp> equipes = Equipes;
                if (!string.IsNullOrEmpty(txtFiltro))
                {
                    // Both the description and the typed text go through ToCompare before
                    // Contains. A null Equipes list or description throws and lands in the catch,
                    // after the list has already been cleared.
                    equipes = Equipes.Where(x => x.Descricao.ToCompare().Contains(txtFiltro.ToCompare())).ToList();
                }
                // No info panel is shown when nothing matches; the list simply stays empty.
                foreach (var item in equipes)
                {
                    // The EquipeApp itself is passed as the cell's item.
                    CelulaGenericaViewModel _celula = UtilCelula.Instancia.CrieCelulaGenerica("", item.TituloCell, item.SubTituloCell, item, Enumeradores.IndicadorCellView.Go);
                    await View.ViewModel.ItensView.AddSafeAsync(_celula);
                }
            }
            catch (Exception ex)
            {
                ex.MostreExTela();
            }
        }
    }
}
