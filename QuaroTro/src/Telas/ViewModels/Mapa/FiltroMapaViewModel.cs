/*
 * Shows a two-row filter screen for the map, one row for a team and one for a collaborator, and
 * hands the chosen filter back through the Escolha callback. The constructor stores the team list
 * and builds both rows. TrateItem sends a tapped row to a handler that either opens a search or
 * clears the current choice, and then updates that row's subtitle and indicator. PosConstrutor
 * must run after Navegacao is assigned. It wires the back button and the "Filtrar" button, and
 * both report the result through Escolha.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using QuaroTro.EnumForms;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Interfaces;
using CydaTro.ObjetosJSON;
using CydaTro.Objetos;
using Xamarin.Forms;
using QuaroTro.Recursos;

namespace QuaroTro.Telas.ViewModels.Mapa
{
    public class FiltroMapaViewModel : BaseViewModel, INavegacaoView
    {
        /// <summary>
        /// Receives the filter result: a Usuario, an EquipeApp, or null when nothing was chosen or
        /// back was pressed.
        /// </summary>
        public Action<object> Escolha { get; set; }

        public Usuario UsuarioEscolhido { get; set; }

        public EquipeApp EquipeEscolhida { get; set; }

        /// <summary>
        /// Team list kept only to be passed to the team search.
        /// </summary>
        private List<EquipeApp> Equipes { get; set; }

        /// <summary>
        /// Index 0 is the team row and index 1 is the collaborator row; the handlers write to these
        /// positions by index, so the order built in MonteView must not change.
        /// </summary>
        public ObservableCollection<CelulaGenericaViewModel> itensView { get; set; }

        public FiltroMapaViewModel(List<EquipeApp> equipes)
        {
            Equipes = equipes;
            MonteView();
        }


        /// <summary>
        /// PosConstrutor dereferences this property, so it has to be set before that call.
        /// </summary>
        public NavegacaoViewModel Navegacao { get; set; }


        /// <summary>
        /// Inicializa view com os itens Equipe e Colaborador
        /// </summary>
        private void MonteView()
        {
            // The IncidenciaView value stored as the cell's object is what TrateItem later
            // switches on to tell the rows apart.
            var itemEquipe = UtilCelula.Instancia.CrieCelulaGenerica(FontAwesome.FAUsers, "Equipe", "Selecione", (int)IncidenciaView.Equipe, Enumeradores.IndicadorCellView.Go, "");
            var itemUsuario = UtilCelula.Instancia.CrieCelulaGenerica(FontAwesome.FAUser, "Colaborador", "Selecione", (int)IncidenciaView.Colaborador, Enumeradores.IndicadorCellView.Go, "");

            itensView = new ObservableCollection<CelulaGenericaViewModel>() { itemEquipe, itemUsuario };
        }

        /// <summary>
        /// Trata uma celula selecionada
        /// </summary>
        /// <param name="Cell"></param>
        public void TrateItem(CelulaGenericaViewModel Cell)
        {
            // Any cell whose object converts to neither IncidenciaView value is ignored.
            switch (Convert.ToInt32(Cell.Objeto))
            {
                case (int)IncidenciaView.Equipe:
                    TrateEscolhaDeEquipe();
                    break;

                case (int)IncidenciaView.Colaborador:
                    TrateEscolhaUser();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Abre view de pesquisa de equipe
        /// </summary>
        private async void TrateEscolhaDeEquipe()
        {
            // Tapping the row toggles it: with no team it opens the search, and with a team
            // already chosen it clears the choice.
            if (EquipeEscolhida == null)
            {
                EquipeEscolhida = await PesquisaItem.Instancia.PesquiseEquipes(Equipes);

                // If the search yields null, the row keeps its "Selecione" state.
                if (EquipeEscolhida != null)
                {
                    itensView[0].Subtitulo = EquipeEscolhida.TituloCell;
                    itensView[0].Indicador = Enumeradores.IndicadorCellView.Check;
                }
            }
            else
            {
                // Clearing the team leaves UsuarioEscolhido as it is.
                EquipeEscolhida = null;
                itensView[0].Subtitulo = "Selecione";
                itensView[0].Indicador = Enumeradores.IndicadorCellView.Go;
            }
        }

        /// <summary>
        /// Abre view de pesquisa de colaborador
        /// </summary>
        private async void TrateEscolhaUser()
        {
            if (UsuarioEscolhido == null)
            {
                // The current EquipeEscolhida, which may be null, is passed along, so picking a
                // team first changes the arguments of this search.
                UsuarioEscolhido = await PesquisaItem.Instancia.PesquiseUsuarios(true, false, EquipeEscolhida);

                if (UsuarioEscolhido != null)
                {
                    itensView[1].Subtitulo = UsuarioEscolhido.NomeFormatado;
                    itensView[1].Indicador = Enumeradores.IndicadorCellView.Check;
                }
            }
            else
            {
                UsuarioEscolhido = null;
                itensView[1].Subtitulo = "Selecione";
                itensView[1].Indicador = Enumeradores.IndicadorCellView.Go;
            }
        }

        /// <summary>
        /// Chamado na montagem da tela
        /// Inicializa botões de acordo com as condições atuais
        /// do botão de voltar e segundo botão
        /// </summary>
        public void PosConstrutor()
        {
            // Going back reports null, whatever rows are selected.
            Navegacao.ClicouVoltar = () =>
            {
                Escolha?.Invoke(null);
            };

            Navegacao.TextoSegundoBotao = "Filtrar";
            Navegacao.SegundoBotao = new Command(() =>
            {

                // The collaborator takes precedence. For example, with both a team and a user
                // chosen, only the user is passed to Escolha.
                if (UsuarioEscolhido != null)
                {
                    Escolha?.Invoke(UsuarioEscolhido);
                }

                else if (EquipeEscolhida != null)
                {
                    Escolha?.Invoke(EquipeEscolhida);
                }

                else
                {
                    Escolha?.Invoke(null);
                }

                // Navigation back runs after the callback in all three branches.
                Util.VelneviaNavegacao.Voltar(true);

            });
        }

        /// <summary>
        /// Reload requests are ignored by this screen.
        /// </summary>
        public void Reload(Enumeradores.Reload r, object o) { }
    }
}
