/*
 * Loads the email-send records of one task and lists each as a generic cell showing the formatted
 * send date and its recipients, one per line. The constructor stores the task, creates the bound
 * collection and starts the load without waiting for it. The load runs on a background task after
 * a 500 ms delay, inside UtilProgressao.InvokeShowAsync. It then sets the two visibility flags so
 * that either the explanation or the not-found message is shown. Any exception goes to
 * UtilEx.MostreExTela.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Util;
using CydaTro.Objetos;
using CydaTro.Servicos;
using System;
using System.Collections.ObjectModel;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QuaroTro.Telas.ViewModels.Agenda.Historico
{
    public class TarefaHistoricoEnvioEmailViewModel : BaseViewModel
    {
        private Tarefa Tarefa { get; set; }

        /// <summary>
        /// Set only by MostreHistorico, always to the opposite of ShowNaoEncontrado; both stay
        /// false until the load finishes.
        /// </summary>
        private bool _ShowExplicacao; public bool ShowExplicacao { get { return _ShowExplicacao; } set { SetProperty(ref _ShowExplicacao, value); } }

        private bool _ShowNaoEncontrado; public bool ShowNaoEncontrado { get { return _ShowNaoEncontrado; } set { SetProperty(ref _ShowNaoEncontrado, value); } }

        public ObservableCollection<CelulaGenericaViewModel> itensHistorico { get; set; }

        public TarefaHistoricoEnvioEmailViewModel(Tarefa T)
        {
            this.Tarefa = T;
            // Must exist before MostreHistorico starts, because the load appends to this same
            // instance.
            this.itensHistorico = new ObservableCollection<CelulaGenericaViewModel>();
            MostreHistorico();
        }

        private void MostreHistorico()
        {
            // Fire-and-forget: the constructor returns before any record is read.
            Task.Factory.StartNew(async () =>
            {
                await Task.Delay(500);
                await UtilProgressao.InvokeShowAsync(async () =>
                {
                    try
                    {
                        var Registros = ServicoDeTarefa.ObtenhaServico().ObtenhaRegistrosEnvioTarefaPorEmail(Tarefa.CodigoTarefa);
                        // An empty result shows the not-found message and adds no cells.
                        if (Registros.Count > 0)
                        {
                            ShowExplicacao = true;
                            ShowNaoEncontrado = false;
                            foreach (RegistroEmailTarefa Registro in Registros)
                            {
                                // Cells are added in the order the service returns the records,
                                // each awaited before the next.
                                await itensHistorico.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica("", UtilString.FormataData(Registro.Data, true, true), DestinatariosFormatado(Registro.Destinatarios)));
                            }
                        }
                        else
                        {
                            ShowExplicacao = false;
                            ShowNaoEncontrado = true;
                        }
                    }
                    catch (Exception e)
                    {
                        UtilEx.MostreExTela(e);
                    }
                });
            });
        }

        private string DestinatariosFormatado(string D)
        {
            var Destinatarios = D.Split(',');
            var s = new StringBuilder();
            foreach (var Destinatario in Destinatarios)
            {
                s.AppendLine(Destinatario.ToLower());
            }
            return s.ToString();
        }
    }
}
