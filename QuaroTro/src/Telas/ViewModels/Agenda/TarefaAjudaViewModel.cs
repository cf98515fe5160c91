using CydaTro.Objetos;
using QuaroTro.Recursos;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Agenda.Ajuda;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Telas.Views.Agenda.Ajuda;
using QuaroTro.Util;
using System;
using System.Collections.ObjectModel;

namespace QuaroTro.Telas.ViewModels.Agenda
{
    /// <summary>
    /// Ajuda da tarefa: os assuntos (check-in e check-out, sincronização) abrem a explicação de cada
    /// um
    /// </summary>
    public class TarefaAjudaViewModel : BaseViewModel, INavegacaoView
    {
        private const int AjudaCheckinCheckout = 0;
        private const int AjudaSincronizacao = 1;

        private readonly Tarefa Tarefa;

        public TarefaAjudaViewModel(Tarefa tarefa)
        {
            Tarefa = tarefa;
            itens = new ObservableCollection<CelulaGenericaViewModel>
            {
                UtilCelula.Instancia.CrieCelulaGenerica(FontAwesome.FACheck, "Check-in e check-out", "Por que não consigo fazer check-in ou check-out", AjudaCheckinCheckout, Enumeradores.IndicadorCellView.Go),
                UtilCelula.Instancia.CrieCelulaGenerica(FontAwesome.FACloudUpload, "Sincronização", "O que desta tarefa já foi enviado", AjudaSincronizacao, Enumeradores.IndicadorCellView.Go),
            };
        }

        public NavegacaoViewModel Navegacao { get; set; }

        public ObservableCollection<CelulaGenericaViewModel> itens { get; }

        public void PosConstrutor()
        {
            Navegacao.TextoSegundoBotao = "";
        }

        public async void TrateItemEscolhido(int item)
        {
            try
            {
                switch (item)
                {
                    case AjudaCheckinCheckout:
                        await VelneviaNavegacao.PushNavegacao<TarefaAjudaCheckinOutViewModel, TarefaAjudaCheckinOutView>(true, Tarefa);
                        break;
                    case AjudaSincronizacao:
                        await VelneviaNavegacao.PushNavegacao<TarefaAjudaSyncViewModel, TarefaAjudaSyncView>(true, Tarefa);
                        break;
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }
    }
}
