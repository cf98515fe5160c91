/*
 * Lists the equipment recorded in one task history entry as photo-with-tag cells, and opens the
 * equipment detail screen when one is chosen. The constructor starts MostraEquipamentos, which
 * raises isRefresh and then works on the thread pool. After a one-second delay it clears the list,
 * looks up full data for each equipment code, skips codes with no match and adds a cell for each
 * match. The collection is bound to the screen, so every change to it is marshalled to the main
 * thread. isRefresh is lowered at the end or when an exception is shown.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Equipamento;
using QuaroTro.Telas.Views.Equipamento;
using QuaroTro.Util;
using CydaTro.Objetos;
using CydaTro.Objetos.Equipamentos;
using CydaTro.Servicos;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QuaroTro.Telas.ViewModels.Agenda.Historico
{
    public class TarefaHistoricoEquipamentoViewModel : BaseViewModel
    {
        private HistoricoTarefa Historico { get; set; }

        private bool _isRefresh; public bool isRefresh { get { return _isRefresh; } set { SetProperty(ref _isRefresh, value); } }

        public ObservableCollection<CelulaFotoComTagViewModel> itensView { get; set; }

        public TarefaHistoricoEquipamentoViewModel(HistoricoTarefa historico)
        {
            itensView = new ObservableCollection<CelulaFotoComTagViewModel>();
            this.Historico = historico;
            MostraEquipamentos();
        }

        /// <summary>
        /// async void so the view can call it directly; the chosen equipment is passed as the
        /// single element of the argument array to the pushed EquipamentoShowViewModel.
        /// </summary>
        public async void TrateEquipamentoEscolhido(EquipamentoFull equip)
        {
            await VelneviaNavegacao.PushNavegacao<EquipamentoShowViewModel, EquipamentoShowView>(true,
                new object[] { equip });
        }

        private void MostraEquipamentos()
        {
            isRefresh = true;

            Task.Run(async () =>
            {
                try
                {
                    await Task.Delay(1000);
                    // The clear is queued on the main thread before any add is queued, so earlier
                    // items are removed before new ones appear.
                    Device.BeginInvokeOnMainThread(() => itensView.Clear());
                    foreach (CydaTro.ObjetosJSON.Equipamentos.EquipamentoApp equip in Historico.TarefaApp.Equipamentos)
                    {
                        // The equipment code is converted to long; if the conversion fails, the
                        // exception goes to the catch and the remaining equipment is not listed.
                        var equipFull = ServicoDeEquipamento.Instancia.GetEquipamentoFull(Convert.ToInt64(equip.Codigo));

                        // Equipment the service no longer finds is left out without an error.
                        if (equipFull != null)
                        {
                            var cellViewEquip = UtilCelula.Instancia.EquipamentoToCell(equipFull, null, null);
                            Device.BeginInvokeOnMainThread(() => itensView.Add(cellViewEquip));
                        }
                    }

                    // Set from the background thread once every lookup has been queued.
                    isRefresh = false;
                }
                catch (Exception e)
                {
                    isRefresh = false;
                    UtilEx.MostreExTela(e);
                }
            });
        }
    }
}
