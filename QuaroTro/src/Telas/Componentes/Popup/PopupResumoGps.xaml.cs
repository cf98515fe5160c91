/*
 * Popup showing a GPS summary for one user: the constructor runs ShowInfo, which first loads the
 * Usuario by the summary's user code and then fills the task counters, the address and the profile
 * photo. The address lookup and photo load run on background tasks that are not awaited, so the
 * popup can appear before they finish. Their results are posted back with
 * Device.BeginInvokeOnMainThread. Tapping the agenda closes the popup and opens either the
 * logged-in user's own agenda or the team agenda for the shown user.
 */
using QuaroTro.Telas.ViewModels.Agenda;
using QuaroTro.Telas.Views.Agenda;
using QuaroTro.Util;
using CydaTro;
using CydaTro.Objetos;
using CydaTro.ObjetosJSON;
using CydaTro.Servicos;
using Rg.Plugins.Popup.Pages;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Componentes.Popup
{
    public partial class PopupResumoGps : PopupPage
    {
        private Usuario Usuario { get; set; }

        public PopupResumoGps(ResumoGpsAppGestor resumo)
        {
            InitializeComponent();
            ShowInfo(resumo);
        }

        #region Actions

        private async void GstClose_Tapped(object sender, EventArgs e)
        {
            await UtilPopup.RemoveAsyncSafe(this);
        }


        /// <summary>
        /// Set while the agenda tap is closing the popup and navigating, so repeated taps during
        /// those awaits are ignored instead of starting a second navigation.
        /// </summary>
        private bool AbrindoAgenda { get; set; }

        private async void GstAgenda_Tapped(object sender, EventArgs e)
        {
            if (AbrindoAgenda) return;
            AbrindoAgenda = true;

            // The popup is removed before navigating, so the new page does not open underneath it.
            await UtilPopup.RemoveAsyncSafe(this);

            //Se for o gestor vai para sua agenda, senão vamos para agenda do usuário em questão            
            if (Usuario.Codigo == UtilAmbiente.UserLogado.Codigo)
            {
                VelneviaNavegacao.CarregueHome<AgendaViewModel, TarefaView>();
            }
            else
            {
                await VelneviaNavegacao.PushNavegacao<AgendaEquipeShowTarefasViewModel, AgendaEquipeShowTarefasView>(true, Usuario);
            }
            AbrindoAgenda = false;

        }

        #endregion
        #region Private

        private void ShowInfo(ResumoGpsAppGestor resumo)
        {
            // Must run before the other steps, because ShowFoto and the agenda tap both read
            // Usuario.
            Usuario = ServicoDeUsuario.ObtenhaServico().ObtenhaUsuario(resumo.CodigoUser);

            ShowTarefas(resumo);
            ShowEndereco(resumo);
            ShowFoto(resumo);
        }

        /// <summary>
        /// Every row is hidden and cleared first, then only counters above zero are shown. For
        /// example, 3 tasks with 2 open and 1 paused shows "Abertas: 2" and "Em pausa: 1" and
        /// leaves the other rows hidden.
        /// </summary>
        private void ShowTarefas(ResumoGpsAppGestor resumo)
        {
            //Escondendo
            lblNenhumaTarefaHoje.IsVisible = false;
            grdQtdeAberta.IsVisible = false;
            lblQtdeAberta.Text = "";
            grdEmExecucao.IsVisible = false;
            lblEmExecucao.Text = "";
            grdEmPausa.IsVisible = false;
            lblEmPausa.Text = "";
            grdDeslocamento.IsVisible = false;
            lblDeslocamento.Text = "";

            grdFimSemPend.IsVisible = false;
            lblFimSemPend.Text = "";
            grdFimComPend.IsVisible = false;
            lblFimComPend.Text = "";

            if (resumo.QuantidadeTarefas > 0)
            {
                if(resumo.QuantidadeEmAberto > 0)
                {
                    grdQtdeAberta.IsVisible = true;
                    lblQtdeAberta.Text = String.Format("Abertas: {0}", resumo.QuantidadeEmAberto);
                }

                if(resumo.QuantidadeCheckins > 0)
                { 
                    grdEmExecucao.IsVisible = true;
                    lblEmExecucao.Text = String.Format("Em execução: {0}", resumo.QuantidadeCheckins);
                }

                if (resumo.QuantidadePausa > 0)
                {
                    grdEmPausa.IsVisible = true;
                    lblEmPausa.Text = String.Format("Em pausa: {0}", resumo.QuantidadePausa);
                }

                if (resumo.QuantidadeEmDeslocamento > 0)
                {
                    grdDeslocamento.IsVisible = true;
                    lblDeslocamento.Text = String.Format("Em deslocamento: {0}", resumo.QuantidadeEmDeslocamento);
                }

                if (resumo.QuantideFimComPendencia > 0)
                {
                    grdFimComPend.IsVisible = true;
                    lblFimComPend.Text = String.Format("Finalizadas com pendências: {0}", resumo.QuantideFimComPendencia);
                }

                if (resumo.QuantideFimSemPendencia > 0)
                {
                    grdFimSemPend.IsVisible = true;
                    lblFimSemPend.Text = String.Format("Finalizadas sem pendências: {0}", resumo.QuantideFimSemPendencia);
                }
            }
            else
            {
                lblNenhumaTarefaHoje.IsVisible = true;
            }
        }

        /// <summary>
        /// Shows a placeholder first, then either the address already in the summary or one
        /// geocoded from its latitude and longitude. ShowInfo calls this without awaiting, so the
        /// label updates later.
        /// </summary>
        private async Task ShowEndereco(ResumoGpsAppGestor resumo)
        {
            lblEndereco.Text = "Obtendo endereço";
            if (String.IsNullOrEmpty(resumo.Endereco))
            { 
                await Task.Run(async () =>
                {
                    try
                    {
                        var Endereco = await AmbienteForms.Instancia.PesquiseEnderecoAsync(resumo.Latitude, resumo.Longitude);
                        // A null result returns early, leaving the placeholder text on screen.
                        if (Endereco == null) return;

                        // The result arrives on a thread-pool task, so the label update is sent to
                        // the main thread.
                        Device.BeginInvokeOnMainThread(() => 
                        {
                            // An empty result list shows the not-determined text; otherwise the
                            // first entry's formatted address is used.
                            lblEndereco.Text = Endereco.Any() ? Endereco.First().EnderecoFormatado : "Endereço não determinado";
                        });
                    }
                    catch (Exception)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            lblEndereco.Text = "Endereço não determinado";
                        });
                    }
                });
            }
            else
            {
                lblEndereco.Text = resumo.Endereco;
            }

        }


        /// <summary>
        /// The fotoFA element stays visible and the image stays hidden unless a non-empty file path
        /// comes back. If one does, the two swap on the main thread.
        /// </summary>
        private void ShowFoto(ResumoGpsAppGestor resumo)
        {
            fotoFA.IsVisible = true;
            fotoImage.IsVisible = false;
            Task.Run(async () =>
            {
                var Foto = await Usuario.GetFotoPerfilPath();
                if(!String.IsNullOrEmpty(Foto))
                {
                    
                    Device.BeginInvokeOnMainThread(() => 
                    {
                        fotoImage.Source = ImageSource.FromFile(Foto);
                        fotoFA.IsVisible = false;
                        fotoImage.IsVisible = true;
                    });
                }
                
            });

        }
        #endregion
    }
}
