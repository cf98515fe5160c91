/*
 * Shows, creates and edits equipment records, and reads an equipment key from a scanned code.
 * ShowEquipamento either opens the detail page directly or first asks, through
 * MostreOpcoesVisualizarEditar, whether to view or edit. Edits go through NovoEquipamento, whose
 * task completes from the view model's onEquipamento event. ScanEquipamento reads a code through
 * UtilPick and extracts the key from it.
 */
using QuaroTro.Telas.ViewModels.Equipamento;
using QuaroTro.Telas.Views.Equipamento;
using CydaTro.Objetos;
using CydaTro.Objetos.Equipamentos;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZXing;
using static Enumeradores;
using QuaroTro.Recursos;

namespace QuaroTro.Util
{
    public class UtilEquipamento
    {
        /// <summary>
        /// Created on the first read of Intancia and reused afterwards.
        /// </summary>
        private static UtilEquipamento _Intancia;
        public static UtilEquipamento Intancia
        {
            get
            {
                if(_Intancia == null)
                {
                    _Intancia = new UtilEquipamento();
                }
                return _Intancia;
            }
        }

        /// <summary>
        /// Being async void, it cannot be awaited by callers for the page push. A dismissed option
        /// popup returns null, and then nothing opens.
        /// </summary>
        public async void ShowEquipamento(EquipamentoFull eqFull, bool ShowDireto = false)
        {
            if (!ShowDireto)
            {
                var res = await MostreOpcoesVisualizarEditar(eqFull.Equipamento);
                if (res != null)
                {
                    // Index values match the ItemPopup ids set in MostreOpcoesVisualizarEditar: 0
                    // shows details and 1 opens the edit page.
                    switch (res.Index)
                    {
                        case 0:
                            await VelneviaNavegacao.PushNavegacao<EquipamentoShowViewModel, EquipamentoShowView>(true, eqFull);
                            break;
                        case 1:
                            await NovoEquipamento(eqFull.Equipamento);
                            break;
                        default:
                            break;
                    }
                }
            }
            else
            {
                await VelneviaNavegacao.PushNavegacao<EquipamentoShowViewModel, EquipamentoShowView>(true, eqFull);
            }
        }

        public Task<Equipamento> NovoEquipamento(Equipamento eqEdit = null, bool bloqueiaVinculo = false)
        {
            var Ret = new TaskCompletionSource<Equipamento>();
            var View = VelneviaNavegacao.ObtenhaView<NovoEquipamentoViewModel, NovoEquipamentoView>(eqEdit, bloqueiaVinculo);

            // Each call builds a new view model, so this handler is its only subscription from
            // here, and only the first raised value completes the task.
            View.ViewModel.onEquipamento += (equi) =>
              {
                  Ret.TrySetResult(equi);
              };

            Device.BeginInvokeOnMainThread(async () =>
            {
                await VelneviaNavegacao.PushNavegacao(View, true);
            });
            return Ret.Task;
        }

        private async Task<ItemPopup> MostreOpcoesVisualizarEditar(Equipamento equipamento)
        {
            var Visualizar = new ItemPopup(0, FontAwesome.FAInfoCircle, "Ver detalhes");
            var Editar = new ItemPopup(1, FontAwesome.FAPencilSquare, "Editar");

            // Only equipment created by the current user offers editing. Otherwise the view option
            // is returned without a popup, so ShowEquipamento goes straight to details.
            if (equipamento.CriadoPorMim)
            {
                var lstOpt = new List<ItemPopup>();
                lstOpt.Add(Visualizar);
                lstOpt.Add(Editar);
                return await UtilPopup.ShowAsync(lstOpt, "O que você deseja?");
            }
            else
            {
                return Visualizar;
            }
        }
        public async Task<string> ScanEquipamento()
        {
            try
            {
                var readQrCode = await UtilPick.Instancia.Scan();

                // Checks in this order: an id parameter, then an ns parameter, then the raw
                // scanned text. A code carrying both id and ns yields the id.
                var readId = UtilString.GetFromQueryString(readQrCode, "id");
                if (!string.IsNullOrEmpty(readId))
                {
                    return readId;
                }

                var readNumSeire = UtilString.GetFromQueryString(readQrCode, "ns");
                if (!string.IsNullOrEmpty(readNumSeire))
                {
                    return readNumSeire;
                }

                return readQrCode;
            }
            catch (Exception ex)
            {
                // Errors are shown, and the method then falls through to return an empty string.
                UtilEx.MostreExTela(ex);
            }

            return "";
        }
    }
}
