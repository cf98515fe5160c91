/*
 * Manages the equipment attached to one task. It loads the task's equipment through
 * ServicoDeEquipamento and shows it as cells in itensView, ten at a time. It also lets the user
 * add existing or new equipment, scan a code to search, and pick a movement for a chosen item:
 * attach to the client, remove from the client, replace, remove from the task, open questionnaires
 * or show details. Lista holds the full result of the last query, while itensView holds only the
 * cells built from it so far. MostreEquipamentos is the one reload path; confirmed movements
 * through MovimenteEquipamento and the task removal call it so the cells match the service. The
 * constructor loads nothing, so PosConstrutor or Reload must run for the first load.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.Views.Agenda;
using Xamarin.Forms;
using System.Windows.Input;
using System.Net;
using CydaTro.Servicos;
using QuaroTro.Util;
using CydaTro.Objetos;
using QuaroTro.Telas.ViewModels.Interfaces;
using CydaTro.Objetos.Equipamentos;
using QuaroTro.Telas.Views.Equipamento;
using QuaroTro.Telas.ViewModels.Agenda.Relatorio;
using QuaroTro.Telas.Views.Agenda.Relatorio;
using QuaroTro.Telas.ViewModels.Equipamento;
using QuaroTro.Recursos;
using CydaTro;

namespace QuaroTro.Telas.ViewModels.Agenda
{
    public class TarefaEquipamentosViewModel : BaseViewModel , INavegacaoView
    {

        public ICommand AddEquipamento { get; set; }
        public ICommand NovoEquipamento { get; set; }

        /// <summary>
        /// A new Command is created each time this property is read; it runs the scan-and-search
        /// flow in ScanEquipamento.
        /// </summary>
        public Command Scan
        {
            get
            {
                return new Xamarin.Forms.Command(()=> ScanEquipamento());
            }
        }
        /// <summary>
        /// True only when the task's PodeEditar is Ok, and fixed at construction. When it is false,
        /// every call to MostreEquipamentos first shows the cannot-edit alert, but still loads the
        /// list.
        /// </summary>
        private readonly bool PodeAlterar;


        private Tarefa Tarefa { get; set; }

        /// <summary>
        /// Starts true so both add commands are enabled at first; each add flow sets it false while
        /// it runs and back to true when it ends.
        /// </summary>
        private bool _enableAddEquipamento = true;

        private bool _showConsulta;
        /// <summary>
        /// In the shown code it is only ever set, to false, when the task cannot be edited.
        /// </summary>
        public bool ShowConsulta
        {
            get
            {
                return _showConsulta;
            }
            set
            {
                SetProperty(ref _showConsulta, value);
            }
        }

        private bool _showInfo;
        /// <summary>
        /// Set after each load to whether Lista came back empty.
        /// </summary>
        public bool showInfo
        {
            get
            {
                return _showInfo;
            }
            set
            {
                SetProperty(ref _showInfo, value);
            }
        }

        private bool _showAddEquipamento;
        public bool ShowAddEquipamento
        {
            get
            {
                return _showAddEquipamento;
            }
            set
            {
                SetProperty(ref _showAddEquipamento, value);
            }
        }

        private bool _showAddNovoEquipamento;
        public bool ShowAddNovoEquipamento
        {
            get
            {
                return _showAddNovoEquipamento;
            }
            set
            {
                SetProperty(ref _showAddNovoEquipamento, value);
            }
        }

        public bool EnableAddEquipamento
        {
            get
            {
                return _enableAddEquipamento;
            }
            set
            {
                SetProperty(ref _enableAddEquipamento, value);
            }
        }

        private string _TextoPesquisa;
        public string TextoPesquisa
        {
            get
            {
                return _TextoPesquisa;
            }
            set
            {
                SetProperty(ref _TextoPesquisa, value);
            }
        }

        private bool _IsInfinityScroll;
        /// <summary>
        /// Set to true after every full reload (clearList true), once the first page of cells has
        /// been added.
        /// </summary>
        public bool IsInfinityScroll
        {
            get
            {
                return _IsInfinityScroll;
            }
            set
            {
                SetProperty(ref _IsInfinityScroll, value);
            }
        }

        /// <summary>
        /// Cells bound to the screen. Each cell's Objeto is the EquipamentoFull it was built from,
        /// and EquipamentosIgnorar and ValidaEquipamento cast it back to read the equipment.
        /// </summary>
        public ObservableCollection<CelulaFotoComTagViewModel> itensView { get; set; }
        public NavegacaoViewModel Navegacao { get; set; }

        /// <summary>
        /// Full result of the last GetLista call; itensView is filled from it in pages of ten.
        /// </summary>
        private List<EquipamentoFull> Lista { get; set; } = new List<EquipamentoFull>();

        /// <summary>
        /// Builds, on every read, one EquipamentosIgnorar entry per cell in itensView, carrying
        /// both the server code (Codigo) and the app code (CodigoApp). AdicioneEquipamentoAsync
        /// adds these to each picker filter so that equipment already shown is left out of the
        /// choice.
        /// </summary>
        public List<EquipamentosIgnorar> EquipamentosIgnorar
        {
            get
            {
                List<EquipamentosIgnorar> Ret = new List<EquipamentosIgnorar>();

                List<CydaTro.Objetos.Equipamentos.Equipamento> Equipamentos = (from x in this.itensView.Select(o => (o.Objeto as EquipamentoFull).Equipamento)
                                                  select x).ToList<CydaTro.Objetos.Equipamentos.Equipamento>();

                foreach (var item in Equipamentos)
                {
                    Ret.Add(new EquipamentosIgnorar
                    {
                        CodigoAbs = item.Codigo,
                        CodigoApp = item.CodigoApp

                    }) ;
                }

                return Ret;
            }
        }

        /// <summary>
        /// Only sets up state. The list is loaded later by PosConstrutor or Reload. Both commands
        /// can execute only while EnableAddEquipamento is true.
        /// </summary>
        public TarefaEquipamentosViewModel(Tarefa tarefa)
        {
            AddEquipamento = new Command(async () => await AdicioneEquipamentoAsync(), (()=> { return EnableAddEquipamento; })) ;
            NovoEquipamento = new Command(async () => await AdicioneNovoEquipamentoAsync() ,(() => { return EnableAddEquipamento; }));

            this.Tarefa = tarefa;
            // The same PodeEditar test drives edit permission and the visibility of both add
            // buttons.
            this.PodeAlterar = tarefa.PodeEditar == Enumeradores.EdicaoTarefa.Ok;
            this.ShowAddEquipamento = tarefa.PodeEditar == Enumeradores.EdicaoTarefa.Ok;
            this.ShowAddNovoEquipamento = tarefa.PodeEditar == Enumeradores.EdicaoTarefa.Ok;

            this.itensView = new ObservableCollection<CelulaFotoComTagViewModel>();
        }

        /// <summary>
        /// Runs the first full load with no filter, not as a scan, clearing the list.
        /// </summary>
        public void PosConstrutor()
        {
            this.MostreEquipamentos();
        }

        /// <summary>
        /// Both arguments are ignored; any reload request redoes a full unfiltered load.
        /// </summary>
        public void Reload(Enumeradores.Reload r, object o)
        {
            this.MostreEquipamentos();
        }

        /// <summary>
        /// Reads a code from the scanner and, if one came back, puts it in the search box
        /// URL-decoded and reloads in scan mode. In that mode GetLista may add an unlinked matching
        /// equipment, and the loader opens the options popup for the item whose Identificador
        /// equals the code.
        /// </summary>
        private async void ScanEquipamento()
        {
            var Equipamento = await UtilEquipamento.Intancia.ScanEquipamento();

            if (!String.IsNullOrEmpty(Equipamento))
            {
                TextoPesquisa = WebUtility.UrlDecode(Equipamento);

                this.MostreEquipamentos(TextoPesquisa, true);
            }
            
        }

        /// <summary>
        /// Entry point when an item is chosen, either from the list or by a scan. A null item, such
        /// as a scan with no matching Identificador, returns at once. The service supplies the
        /// allowed movements; the popup turns them into choices, and the chosen one is dispatched
        /// below.
        /// </summary>
        public async void TrateEquipamentoSelecionado(EquipamentoFull equipamentofull)
        {
            if (equipamentofull == null)
                return;
            
            var opcoesMov = ServicoDeEquipamento.Instancia.GetOpcoesMovimentacao(equipamentofull.Equipamento, Tarefa);
            ItemPopup Opcao = await SelecioneOpcaoDeMovimentacao(opcoesMov, equipamentofull);

            if (Opcao != null)
            {

                Enumeradores.MovimentacaoEquipamento Acao = (Enumeradores.MovimentacaoEquipamento)Opcao.Objeto;

                // Showing details only navigates, so it returns before the switch of movements
                // that change data.
                if (Acao == Enumeradores.MovimentacaoEquipamento.MostrarDetalhesDoEquipamento)
                {
                    await VelneviaNavegacao.PushNavegacao<EquipamentoShowViewModel, EquipamentoShowView>(mostrarBarraDeStatus: true, equipamentofull);
                    return;
                }

                // Each case runs as async void; this method does not wait for them, so their
                // confirmation dialogs and reloads happen after it returns.
                switch (Acao)
                {
                    case Enumeradores.MovimentacaoEquipamento.AdicionarAoCliente: AddEquipamentoAoCliente(equipamentofull); break;
                    case Enumeradores.MovimentacaoEquipamento.RemoverDoCliente: RemovaEquipamentoDoCliente(equipamentofull); break;
                    case Enumeradores.MovimentacaoEquipamento.Substituir: SubstituaEquipamento(equipamentofull); break;
                    case Enumeradores.MovimentacaoEquipamento.RemoverTarefa: RemovaEquipamentoDaTarefa(equipamentofull); break;
                    case Enumeradores.MovimentacaoEquipamento.VerQuestionarios: MostreQuestionariosDoEquipamento(equipamentofull); break;

                }

            }
        }

        /// <summary>
        /// Opens the questionnaire screen for this task and equipment. It is blocked with an alert
        /// unless the task has been checked in or the logged user may fill reports without
        /// check-in.
        /// </summary>
        private async void MostreQuestionariosDoEquipamento(EquipamentoFull equipamento)
        {
            if(!Tarefa.CheckIn && !UtilAmbiente.UserLogado.PodePreencherRelatorioSemCheckin)
            {
                await UtilDisplayAlert.DisplayAlertOk("Inicie a tarefa para poder preencher seu relatório", false);
                return;
            }

            await VelneviaNavegacao.PushNavegacao<TarefaRelatorioQuestionarioViewModel, TarefaRelatorioQuestionarioView>(mostrarBarraDeStatus: true, Tarefa, equipamento);

        }

        /// <summary>
        /// Asks for confirmation, removes the equipment from the task through the service, reloads
        /// the list and then reports success. Any exception is shown on screen.
        /// </summary>
        private async void RemovaEquipamentoDaTarefa(EquipamentoFull equipamento)
        {
            try
            {
                if (await UtilDisplayAlert.DisplayAlertYesNo("Deseja remover este equipamento da tarefa?"))
                {
                    ServicoDeEquipamento.Instancia.RemovaEquipamentoDaTarefa(equipamento.Equipamento, Tarefa);
                    this.MostreEquipamentos();
                    await UtilDisplayAlert.DisplayAlertOk("Equipamento removido da tarefa com sucesso", false);
                }
            }
            catch (Exception e)
            {
                e.MostreExTela();
            }
        }

        /// <summary>
        /// Lets the user pick existing equipment from two sources, the user's own equipment and the
        /// task client's equipment, with the equipment already shown excluded. The picker may also
        /// offer to create a new one. A valid choice already linked to this client is attached to
        /// the task; any other valid choice is offered for attachment to the client.
        /// </summary>
        private async Task AdicioneEquipamentoAsync()
        {
            try
            {
                // Guards against a second run while one is in progress, for example a double tap
                // before the command's state updates.
                if (!EnableAddEquipamento)
                    return;

                EnableAddEquipamento = false;

                var FiltroVinculo = new List<CydaTro.Objetos.Equipamentos.FiltroVinculoEquipamento>
                                        { FiltroVinculoEquipamento.MeusEquipamentos(), FiltroVinculoEquipamento.EquipamentosDoCliente(Tarefa.CodigoCliente) };

                foreach (var item in FiltroVinculo)
                {
                    item.EquipamentosIgnorar.AddRange(EquipamentosIgnorar);
                }

                // Waits until the picker reports a selection or a newly saved equipment; null
                // means nothing usable came back.
                EquipamentoFull Item = await GetEquipamentoEscolha(FiltroVinculo, true);

                if (Item == null)
                    return;

                if (await ValidaEquipamento(Item))
                {
                    // After ValidaEquipamento, a Cliente link can only be this task's client, so
                    // this branch means the equipment already belongs to the client.
                    if (Item.Equipamento.Vinculo == Enumeradores.VinculoEquipamento.Cliente)
                    {
                        AddEquipamentoTask(Item);
                    }
                    else
                    {
                        AddEquipamentoAoCliente(Item);
                    }
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
            }
            finally
            {
                EnableAddEquipamento = true;
            }
        }

        /// <summary>
        /// Creates new equipment through UtilEquipamento.NovoEquipamento, starting from an object
        /// already linked to the task's client. It then validates it and either attaches it to the
        /// task straight away or offers it for attachment to the client.
        /// </summary>
        private async Task AdicioneNovoEquipamentoAsync()
        {
            try
            {
                EnableAddEquipamento = false;

                // Despite its name this is the equipment template, prefilled with the client link,
                // that NovoEquipamento receives.
                CydaTro.Objetos.Equipamentos.Equipamento NovoUsuario = new CydaTro.Objetos.Equipamentos.Equipamento()
                {
                    Vinculo = Enumeradores.VinculoEquipamento.Cliente,
                    CodigoEntidadeVinculado = this.Tarefa.CodigoCliente,
                };

                CydaTro.Objetos.Equipamentos.Equipamento NovoEquipamento = await UtilEquipamento.Intancia.NovoEquipamento(NovoUsuario);

                var NovoEquipamentoFull = new EquipamentoFull()
                {
                    Equipamento = NovoEquipamento
                };

                // A null result from NovoEquipamento shows up as a null Equipamento inside
                // NovoEquipamentoFull.
                if (NovoEquipamentoFull.Equipamento == null)
                {
                    EnableAddEquipamento = true;
                    return;
                }

                if (await ValidaEquipamento(NovoEquipamentoFull))
                {
                    if (NovoEquipamentoFull.Equipamento.Vinculo == Enumeradores.VinculoEquipamento.Cliente)
                    {
                        // Unlike AddEquipamentoTask, this path asks for no confirmation and does
                        // not reload the list.
                        AddNovoEquipamentoTask(NovoEquipamentoFull);
                    }
                    else
                    {
                        AddEquipamentoAoCliente(NovoEquipamentoFull);
                    }
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
            }
            finally
            {
                EnableAddEquipamento = true;
            }
        }



        /// <summary>
        /// Shows an alert and returns false for three cases: equipment held by a collaborator,
        /// equipment linked to a different client, or equipment whose CodigoApp matches a cell
        /// already in itensView. Any other link, including none, passes.
        /// </summary>
        private async Task<bool> ValidaEquipamento(EquipamentoFull item)
        {
            if (item.Equipamento.Vinculo == Enumeradores.VinculoEquipamento.Colaborador)
            {
                await UtilDisplayAlert.DisplayAlertOk("Não é possível fazer esta movimentação. Este equipamento está atribuído a outro usuário", false);
                return false;
            }

            if (item.Equipamento.Vinculo == Enumeradores.VinculoEquipamento.Cliente && item.Equipamento.CodigoEntidadeVinculado != this.Tarefa.CodigoCliente)
            {
                await UtilDisplayAlert.DisplayAlertOk("Não é possível fazer esta movimentação. Este equipamento está atribuído a outro cliente", false);
                return false;
            }

            if (this.itensView.Any(x => (x.Objeto as EquipamentoFull).Equipamento.CodigoApp == item.Equipamento.CodigoApp))
            {
                await UtilDisplayAlert.DisplayAlertOk("Este equipamento já está atribuido a esta tarefa ou cliente.", false);
                return false;
            }

            return true;
        }

        /// <summary>
        /// The picker is limited to the user's own equipment and offers no creation. The chosen
        /// item is passed to MovimenteEquipamento as the replacement, and the argument here is the
        /// equipment being replaced.
        /// </summary>
        private async void SubstituaEquipamento(EquipamentoFull equipamento)
        {
            try
            {
                var item = await GetEquipamentoEscolha(new List<FiltroVinculoEquipamento> { FiltroVinculoEquipamento.MeusEquipamentos() } );

                if (item != null)
                {
                    var Mensagem = "Você está substituindo o equipamento " + equipamento.Equipamento.Nome.PrimeiraLetraMaiscula() + ", pelo equipamento " + item.Equipamento.Nome.PrimeiraLetraMaiscula() + " .Confirma esta ação?";

                    UtilTrace.Instancia.TraceAcao("Tarefa/Equipamentos/substitui equipamento do cliente");

                    MovimenteEquipamento(equipamento, Mensagem, Enumeradores.MovimentacaoEquipamento.Substituir, item);
                }

            }
            catch (Exception e)
            {
                e.MostreExTela();
            }
        }

        /// <summary>
        /// Pushes the equipment picker and returns a task that a TaskCompletionSource completes
        /// from the picker's events. A selection pops the picker and completes it with that item.
        /// With habilitaNovo, an unknown scanned code can be saved as new client equipment and
        /// completes the task with it. TrySetResult keeps only the first result.
        /// </summary>
        private Task<EquipamentoFull> GetEquipamentoEscolha(List<FiltroVinculoEquipamento> filtro, bool habilitaNovo = false)
        {
            var Ret = new TaskCompletionSource<EquipamentoFull>();

            try
            {
                // The picker receives the Tarefa context, the filters, the client code, the task
                // code and the task itself.
                var View = VelneviaNavegacao.ObtenhaView<EquipamentoViewModel, EquipamentoView>(Enumeradores.ContextoTelaEquipamento.Tarefa, filtro, this.Tarefa.CodigoCliente != 0 ? this.Tarefa.CodigoCliente : 0, Tarefa.CodigoTarefa, Tarefa);
                View.ViewModel.OnSelecioneEquipamento += (equipamento) => 
                {
                    VelneviaNavegacao.Voltar();
                    Ret.TrySetResult(equipamento);
                };

                if (habilitaNovo)
                {
                    // Raised with the code that the picker could not match. The handler runs on
                    // the main thread because it pops the screen and shows dialogs.
                    View.ViewModel.NovoEquipamento += (string qrcode) =>
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            VelneviaNavegacao.Voltar();

                            bool CadastraNovo = await UtilDisplayAlert.DisplayAlertYesNo($@"Não encontramos nenhum equipamento com o identificador {qrcode}
                                                                                    Deseja cadastrar um novo?");

                            if (CadastraNovo)
                            {
                                // The scanned code becomes the new equipment's Identificador,
                                // prefilled as linked to the task's client.
                                CydaTro.Objetos.Equipamentos.Equipamento NovoEquipamento = new CydaTro.Objetos.Equipamentos.Equipamento()
                                {
                                    Identificador = qrcode,
                                    Vinculo = Enumeradores.VinculoEquipamento.Cliente,
                                    CodigoEntidadeVinculado = Tarefa.CodigoCliente,
                                };

                                CydaTro.Objetos.Equipamentos.Equipamento NovoEquipamentoSalvo = await UtilEquipamento.Intancia.NovoEquipamento(NovoEquipamento);

                                // A save that returns null completes the choice with null, which
                                // the caller treats as nothing chosen.
                                Ret.TrySetResult(NovoEquipamentoSalvo == null ? null : new EquipamentoFull() { Equipamento = NovoEquipamentoSalvo});
                            }

                        });
                    };
                }

                // The push is queued on the main thread, so the task is returned before the picker
                // is visible.
                Device.BeginInvokeOnMainThread(async () => 
                {
                    await VelneviaNavegacao.PushNavegacao<EquipamentoView>(View, mostrarBarraDeStatus: true);
                });

                return Ret.Task;
            }
            catch (Exception e)
            {
                e.MostreExTela();
            }
            finally
            {
                EnableAddEquipamento = true;
            }
            return Ret.Task;
        }

        /// <summary>
        /// Builds a confirmation naming the equipment and the task's formatted address as the
        /// client, records the trace action, and hands off to MovimenteEquipamento.
        /// </summary>
        private void RemovaEquipamentoDoCliente(EquipamentoFull equipamento)
        {
            var Mensagem = "Você está removendo o equipamento " + equipamento.Equipamento.Nome.PrimeiraLetraMaiscula() + ", do cliente " + Tarefa.EnderecoFormatado + ". Confirma esta ação?";

            UtilTrace.Instancia.TraceAcao("Tarefa/Equipamentos/remova equipamento do cliente");
            MovimenteEquipamento(equipamento, Mensagem, Enumeradores.MovimentacaoEquipamento.RemoverDoCliente);
        }

        /// <summary>
        /// Same pattern as RemovaEquipamentoDoCliente, with the AdicionarAoCliente movement.
        /// </summary>
        private void AddEquipamentoAoCliente(EquipamentoFull equipamento)
        {
            var Mensagem = "Você está atribuindo o equipamento " + equipamento.Equipamento.Nome.PrimeiraLetraMaiscula() + ", ao cliente " + Tarefa.EnderecoFormatado + ". Confirma esta ação?";

            UtilTrace.Instancia.TraceAcao("Tarefa/Equipamentos/Add equipamento ao cliente");

            MovimenteEquipamento(equipamento, Mensagem, Enumeradores.MovimentacaoEquipamento.AdicionarAoCliente);
        }

        /// <summary>
        /// Same pattern, attaching the equipment to this task with the AdicionarTarefa movement.
        /// </summary>
        private void AddEquipamentoTask(EquipamentoFull equipamento)
        {
            var Mensagem = "Você está atribuindo o equipamento " + equipamento.Equipamento.Nome.PrimeiraLetraMaiscula() + ", a esta tarefa. Confirma esta ação?";

            UtilTrace.Instancia.TraceAcao("Tarefa/Equipamentos/Add equipamento a tarefa");

            MovimenteEquipamento(equipamento, Mensagem, Enumeradores.MovimentacaoEquipamento.AdicionarTarefa);
        }

        /// <summary>
        /// Records the trace and calls the service directly with no replacement equipment. No
        /// dialog is shown and no reload is triggered.
        /// </summary>
        private void AddNovoEquipamentoTask(EquipamentoFull equipamento)
        {

            UtilTrace.Instancia.TraceAcao("Tarefa/Equipamentos/Add equipamento a tarefa");

            ServicoDeEquipamento.Instancia.MovimenteEquipamento(Enumeradores.MovimentacaoEquipamento.AdicionarTarefa, equipamento.Equipamento, Tarefa, null);
        }

        /// <summary>
        /// Asks for confirmation, applies the move through the service and reloads the list, as
        /// the remove path does; the search text is cleared.
        /// </summary>
        private async void MovimenteEquipamento(EquipamentoFull equipamento, string MensagemConfirma, Enumeradores.MovimentacaoEquipamento Acao, EquipamentoFull EquipamentoQueIraSubstituir = null)
        {
            try
            {
                if (await UtilDisplayAlert.DisplayAlertYesNo(MensagemConfirma))
                {
                    ServicoDeEquipamento.Instancia.MovimenteEquipamento(Acao, equipamento.Equipamento, Tarefa, EquipamentoQueIraSubstituir?.Equipamento);
                    this.MostreEquipamentos();
                    await UtilDisplayAlert.DisplayAlertOk("Informações salvas com sucesso", false);
                    TextoPesquisa = "";
                }
            }
            catch (Exception e)
            {
                e.MostreExTela();
            }
        }

        /// <summary>
        /// Builds the options popup. "Ver detalhes" is always first, and "Questionários" is added
        /// only when the equipment is linked to this task's client. Each of the four known
        /// movements adds its own item.
        /// </summary>
        private async Task<ItemPopup> SelecioneOpcaoDeMovimentacao(List<Enumeradores.MovimentacaoEquipamento> Opcoes, CydaTro.Objetos.Equipamentos.EquipamentoFull equipamentofull)
        {
            List<ItemPopup> Itens = new List<ItemPopup>();

            var opcaoVer = new ItemPopup(0, FontAwesome.FAInfoCircle, "Ver detalhes", "", Enumeradores.IndicadorCellView.Nenhum, Enumeradores.MovimentacaoEquipamento.MostrarDetalhesDoEquipamento);
            Itens.Add(opcaoVer);

            if (equipamentofull.Equipamento.Vinculo == Enumeradores.VinculoEquipamento.Cliente && equipamentofull.Equipamento.CodigoEntidadeVinculado == Tarefa.CodigoCliente)
            {
                ItemPopup opcaoQuestoes = new ItemPopup(0, FontAwesome.FATasks, "Questionários", "", Enumeradores.IndicadorCellView.Nenhum,  Enumeradores.MovimentacaoEquipamento.VerQuestionarios);
                Itens.Add(opcaoQuestoes);
            }
           
            // Becomes true as soon as Opcoes has any element, including values without an item of
            // their own.
            bool Exibe = false;

            foreach (Enumeradores.MovimentacaoEquipamento O in Opcoes)
            {
                switch (O)
                {
                    case Enumeradores.MovimentacaoEquipamento.AdicionarAoCliente:
                        Itens.Add(new ItemPopup(0, FontAwesome.FAArrowRight, "Atribuír ao cliente", "", Enumeradores.IndicadorCellView.Nenhum, Enumeradores.MovimentacaoEquipamento.AdicionarAoCliente));
                        Exibe = true;
                        break;
                    case Enumeradores.MovimentacaoEquipamento.RemoverDoCliente:
                        Itens.Add(new ItemPopup(0, FontAwesome.FAArrowLeft, "Remover do cliente", "", Enumeradores.IndicadorCellView.Nenhum, Enumeradores.MovimentacaoEquipamento.RemoverDoCliente));
                        Exibe = true;
                        break;
                    case Enumeradores.MovimentacaoEquipamento.Substituir:
                        Itens.Add(new ItemPopup(0, FontAwesome.FAExchange, "Substituir", "", Enumeradores.IndicadorCellView.Nenhum, Enumeradores.MovimentacaoEquipamento.Substituir));
                        Exibe = true;
                        break;
                    case Enumeradores.MovimentacaoEquipamento.RemoverTarefa:
                        Itens.Add(new ItemPopup(0, FontAwesome.FATrash, "Remover da tarefa", "", Enumeradores.IndicadorCellView.Nenhum, Enumeradores.MovimentacaoEquipamento.RemoverTarefa));
                        Exibe = true;
                        break;
                    default:
                        Exibe = true;
                        break;
                }
            }

            // With an empty Opcoes no popup is shown and the details option is returned directly,
            // even when "Questionários" was added. For example, Opcoes empty leads straight to the
            // details screen.
            if (Exibe)
                return await UtilPopup.ShowAsync(Itens, "O que deseja fazer?");
            else
                return opcaoVer;
        }

        /// <summary>
        /// Queries the task's equipment with the filter text. In scan mode it also looks up the
        /// scanned code as an identifier.
        /// </summary>
        private List<EquipamentoFull> GetLista(string Filtro, bool ehViaScan)
        {
            List<EquipamentoFull> Ret = ServicoDeEquipamento.Instancia.GetEquipamentosFullDaTarefa(this.Tarefa.CodigoInterno, this.Tarefa.CodigoTarefa, Filtro);
            var EquipamentoScan = !ehViaScan ? null : ServicoDeEquipamento.Instancia.GetEquipamentoByIdentificador(Filtro);

            // A scanned equipment is kept only when it has no link at all (vazio); equipment
            // linked elsewhere is dropped here.
            if (EquipamentoScan != null && EquipamentoScan.Equipamento.Vinculo != Enumeradores.VinculoEquipamento.vazio)
                EquipamentoScan = null;

            // The scanned equipment is put at the top only if no item in the task list already has
            // its CodigoApp, so it never appears twice.
            if (EquipamentoScan != null && !Ret.Any(x => x.Equipamento.CodigoApp == EquipamentoScan.Equipamento.CodigoApp))
            {
                Ret.Insert(0, EquipamentoScan);
            }

            return Ret;
        }

        /// <summary>
        /// Loads inside the progress indicator, after a one-second delay and a checklist summary
        /// fetch whose result each cell uses. With clearList true it rebuilds Lista and shows the
        /// first ten cells. With clearList false it appends the next ten from Lista. If the screen
        /// is no longer the current one while cells are being built, the load stops before showInfo
        /// and the scan handling.
        /// </summary>
        public async void MostreEquipamentos(String Filtro = "",bool ehViaScan = false, bool clearList = true)
        {
            if (!this.PodeAlterar)
            {
                await UtilDisplayAlert.ShowAlertNaoPodeEditarTarefa(false);
                this.ShowConsulta = false;
            }

            await UtilProgressao.InvokeShowAsync(async () =>
            {
                await Task.Delay(1000);

                // This fetch is outside the try, so its exceptions are not handled by the catch
                // below.
                var Check = await ServicoDeChecklist.ObtenhaServico().GetFullResumoChk(Tarefa);

                try
                {
                    if (clearList)
                    {
                        // Lista is replaced before the cells are cleared, so later pages come from
                        // the new query.
                        this.Lista = this.GetLista(Filtro, ehViaScan);

                        await itensView.ClearSafeAsync();

                        // The first page is ten cells; the rest are appended by later calls with
                        // clearList false.
                        foreach (var item in this.Lista.Take(10).ToList())
                        {
                            // Stops as soon as the current screen is not this one, leaving the
                            // cells added so far.
                            if (!VelneviaNavegacao.GetUltimaTelaCorrente().Contains("TarefaEquipamentosView"))
                                return;

                            var Cell = UtilCelula.Instancia.EquipamentoToCell(item, this.Tarefa, Check);

                            if (this.itensView.FirstOrDefault(c => c == Cell) == null)
                            {
                                this.itensView.Add(Cell);
                            }
                        }

                        IsInfinityScroll = true;

                    }
                    else
                    {
                        // Lista starts as an empty list and is only ever replaced by GetLista, so
                        // this query runs only if it was set to null.
                        if (this.Lista == null)
                        {
                            this.Lista = this.GetLista(Filtro, ehViaScan);
                        }

                        //para fazer o scroll infinito
                        if (this.Lista.Count != this.itensView.Count)
                        {
                            // The page starts at the current cell count. For example, with 25
                            // items in Lista and 10 cells, this adds items 10 to 19, the next call
                            // adds 20 to 24, and after that the counts are equal and nothing is
                            // added.
                            foreach (var item in this.Lista.Skip(this.itensView.Count).Take(10).ToList())
                            {
                                if (!VelneviaNavegacao.GetUltimaTelaCorrente().Contains("TarefaEquipamentosView"))
                                    return;

                                var Cell = UtilCelula.Instancia.EquipamentoToCell(item, this.Tarefa, Check);

                                if (this.itensView.FirstOrDefault(c => c == Cell) == null)
                                {
                                    this.itensView.Add(Cell);
                                }
                            }
                        }
                    }

                    // showInfo reflects the whole Lista, not just the cells shown so far.
                    this.showInfo = this.Lista.Count.Equals(0);

                    if (ehViaScan && this.Lista.Count > 0)
                    {
                        // Opens the options for the item whose Identificador exactly equals the
                        // scanned text. If none matches, null is passed and the handler returns.
                        this.TrateEquipamentoSelecionado(this.Lista.Where(x => x.Equipamento.Identificador == Filtro).FirstOrDefault());
                    }
                }
                catch (Exception e)
                {
                    UtilEx.MostreExTela(e);
                }

            });

        }
    }
}
