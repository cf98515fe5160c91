/*
 * Backs a client detail screen: it takes a Cliente at construction and fills its name, address,
 * document and contact labels. It also builds a list of action cells, each holding an action code
 * that TrataItemSelecionado later routes to a screen, dialog or search. Button visibility comes
 * from the logged user's permissions and from environment flags, which MostreDados reads every
 * time it runs. The private Cliente property is the shared state: the "reload" subscription and
 * the forced sync both replace it. Only the forced sync rebuilds the whole screen through
 * MostreDados; the reload only refreshes the address.
 */
using Acr.UserDialogs;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Agenda;
using QuaroTro.Telas.ViewModels.Clientes;
using QuaroTro.Telas.ViewModels.Equipamento;
using QuaroTro.Telas.Views.Agenda;
using QuaroTro.Telas.Views.Cliente;
using QuaroTro.Telas.Views.Equipamento;
using QuaroTro.Util;
using CydaTro.Objetos;
using CydaTro.Objetos.Equipamentos;
using CydaTro.Objetos.Produtos;
using CydaTro.Servicos;
using CydaTro.WebServiceSoap;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using CydaTro;

namespace QuaroTro.Telas.ViewModels
{
    public class ClienteShowViewModel : BaseViewModel
    {
        private string _nomeCliente;

        private string _enderecoCliente;

        private string _cnpj;

        private bool _showCnpj;

        /// <summary>
        /// Every action reads this current value, so after a reload or sync, navigation and dialogs
        /// use the re-read client rather than the one passed to the constructor.
        /// </summary>
        private Cliente Cliente { get; set; }

        private bool _showBotaoNovaTarefa;

        private bool _ShowFalarCom;

        private string _FalarCom;

        private bool _showEditCliente;

        private bool _showTelefonarCliente;

        public string NomeCliente
        {
            get => _nomeCliente;
            set => SetProperty(ref _nomeCliente, value);
        }

        public string EnderecoCliente
        {
            get => _enderecoCliente;
            set => SetProperty(ref _enderecoCliente, value);
        }

        public string Cnpj
        {
            get => _cnpj;
            set => SetProperty(ref _cnpj, value);
        }

        public bool ShowCnpj
        {
            get => _showCnpj;
            set => SetProperty(ref _showCnpj, value);
        }

        public bool ShowBotaoNovaTarefa
        {
            get => _showBotaoNovaTarefa;
            set => SetProperty(ref _showBotaoNovaTarefa, value);
        }

        public bool ShowFalarCom
        {
            get => _ShowFalarCom;
            set => SetProperty(ref _ShowFalarCom, value);
        }

        public string FalarCom
        {
            get => _FalarCom;
            set => SetProperty(ref _FalarCom, value);
        }

        public bool ShowEditCliente
        {
            get => _showEditCliente;
            set => SetProperty(ref _showEditCliente, value);
        }

        public bool ShowTelefonarCliente
        {
            get => _showTelefonarCliente;
            set => SetProperty(ref _showTelefonarCliente, value);
        }

        public ObservableCollection<CelulaGenericaViewModel> ItensInfoCliente { get; set; }

        /// <summary>
        /// Each read of these properties builds a new Command with no can-execute predicate, so the
        /// bound buttons are never disabled by the command itself. The Show* flags are what hide
        /// them.
        /// </summary>
        public Command ForcaNovaSync => new Command(ForcaSyncCliente);

        public Command NovaTarefa => new Command(AbraNovaTarefa);

        public Command DestinoCliente => new Command(AbrirDestinoCliente);

        public Command TelefoneContato => new Command(AbrirNumerosTelefone);

        public Command EditarCliente => new Command(AbrirEdicaoCliente);

        /// <summary>
        /// The subscription is registered before MostreDados runs. A reload posted while the screen
        /// is open then re-reads the client even if building the cells had failed.
        /// </summary>
        public ClienteShowViewModel(Cliente C, bool showBotaoNovoCliente)
        {
            Cliente = C;
            ItensInfoCliente = new ObservableCollection<CelulaGenericaViewModel>();

            // This flag is set only here. MostreDados does not recompute it, so a forced sync
            // leaves the new-task button as it was.
            ShowBotaoNovaTarefa = UtilAmbiente.PodeAbrirTarefaNoApp;

            // When a client is saved elsewhere, this re-posts "reload" as this type so the list
            // screen can refresh too. It then re-reads the client by internal code and updates
            // only the address; the cell list is not rebuilt.
            MessagingCenter.Subscribe<NovoClienteViewModel>(this, "reload", (sender) => {
                MessagingCenter.Send(this, "reload");
                // A client without a positive internal code is not re-read from local storage.
                if(Cliente.CodigoInterno > 0)
                {
                    // Name, document and cells keep their earlier values. After a reload, only
                    // EnderecoCliente reflects the re-read client.
                    Cliente = ServicoDeCliente.ObtenhaServico().ObtenhaCliente(Cliente.CodigoInterno);
                    EnderecoCliente = Cliente.EnderecoFormatado;
                }
            });

            MostreDados();
        }

        /// <summary>
        /// Called by the constructor and again after a forced sync. Each run recomputes every label
        /// and flag from Cliente except ShowBotaoNovaTarefa. The cells are collected in a plain
        /// list first and added to the bound collection in one batch at the end.
        /// </summary>
        private void MostreDados()
        {
            try
            {
                //monta um bloco de cartoes de acordo com as informacoes do cliente. e adiciona na lista principal do cliente
                NomeCliente = UtilString.FormataNome(Cliente.Nome);
                EnderecoCliente = Cliente.EnderecoFormatado;

                //caso o cpf ou cnpj esteja preenchido, mostramos na celula correta
                if (!string.IsNullOrWhiteSpace(Cliente.CPFouCnpj))
                {
                    // The CPF or CNPJ label depends on ehCpf. Cnpj keeps its previous value when
                    // the document is blank, but ShowCnpj hides it in that case.
                    Cnpj =
                        (Cliente.ehCpf ? "CPF: " : "CNPJ: ")
                        + Cliente.CpfCnpjFormatado;
                }
                ShowCnpj = !string.IsNullOrEmpty(Cliente.CPFouCnpj);

                // FalarCom is assigned even when empty; only the flag decides whether the view
                // shows it.
                ShowFalarCom = !string.IsNullOrEmpty(Cliente.FalarComFormatado);
                FalarCom = Cliente.FalarComFormatado;

                // Both flags are reset before the permission checks. Without this, a rebuild after
                // a sync would keep a true value from an earlier run even when the permission is
                // now missing.
                ShowEditCliente = false;
                ShowTelefonarCliente = false;
                // The collection instance is replaced; the change notification after it is filled
                // moves a view bound to the old ItensInfoCliente onto this one.
                ItensInfoCliente = new ObservableCollection<CelulaGenericaViewModel>();
                // The cells are gathered here so that the bound collection receives them in a
                // single AddRangeSafe call instead of one add per cell.
                List<CelulaGenericaViewModel> itensInfoClienteAdd = new List<CelulaGenericaViewModel>();

                //Se o usuario pode cadastrar cliente, ve o botao de contatos principal
                if (UtilAmbiente.UserLogado.PodeCadastrarCliente)
                {
                    // The objeto argument stores the action code that the view later passes to
                    // TrataItemSelecionado. The Contatos cell and the edit button share the
                    // PodeCadastrarCliente permission, so they appear together.
                    itensInfoClienteAdd.Add(UtilCelula.Instancia.CrieCelulaGenerica(iconeFa: "", titulo: "Contatos",
                                                                                subTitulo: "",
                                                                                objeto: ((int)(Enumeradores.AcoesCelulaGenerica.ContatosCliente)),
                                                                                indicador: Enumeradores.IndicadorCellView.Go,
                                                                                observacoesAdicionais: ""));
                    ShowEditCliente = true;
                }

                // The phone button has its own permission, separate from the Contatos cell. A user
                // can therefore see the call button without the cell, and still reach the contact
                // list through the fallback in AbrirNumerosTelefone.
                if (UtilAmbiente.UserLogado.PodeVerContatosDoCliente)
                {
                    ShowTelefonarCliente = true;
                }

                //caso o serviço esteja ativo, usa menu completo de orcamentos e equipamentos
                if (UtilAmbiente.VelneviaServiceAtivo)
                {
                    // The resulting order is Contatos, Orçamentos, Equipamentos, Anotações,
                    // Histórico, Anexos, Observação. For example, a user without the register
                    // permission, with the service off and a client with no observation, gets
                    // three cells: Anotações, Histórico and Anexos.
                    itensInfoClienteAdd.Add(UtilCelula.Instancia.CrieCelulaGenerica(iconeFa: "", titulo: "Orçamentos",
                                                                                subTitulo: "",
                                                                                objeto: ((int)(Enumeradores.AcoesCelulaGenerica.OrcamentoCliente)),
                                                                                indicador: Enumeradores.IndicadorCellView.Go,
                                                                                observacoesAdicionais: ""));
                    itensInfoClienteAdd.Add(UtilCelula.Instancia.CrieCelulaGenerica(iconeFa: "", titulo: "Equipamentos",
                                                                              subTitulo: "",
                                                                              objeto: ((int)(Enumeradores.AcoesCelulaGenerica.EquipamentosCliente)),
                                                                              indicador: Enumeradores.IndicadorCellView.Go,
                                                                              observacoesAdicionais: ""));

                }

                // Anotações, Histórico de tarefas and Anexos are added on every run that reaches
                // this point, regardless of permissions or service state.
                itensInfoClienteAdd.Add(UtilCelula.Instancia.CrieCelulaGenerica(iconeFa: "", titulo: "Anotações",
                                                                             subTitulo: "",
                                                                             objeto: ((int)(Enumeradores.AcoesCelulaGenerica.AnotacaoCliente)),
                                                                             indicador: Enumeradores.IndicadorCellView.Go,
                                                                             observacoesAdicionais: ""));

                itensInfoClienteAdd.Add(UtilCelula.Instancia.CrieCelulaGenerica(iconeFa: "", titulo: "Histórico de tarefas",
                                                                             subTitulo: "",
                                                                             objeto: ((int)(Enumeradores.AcoesCelulaGenerica.Historico)),
                                                                             indicador: Enumeradores.IndicadorCellView.Go,
                                                                             observacoesAdicionais: ""));

                itensInfoClienteAdd.Add(UtilCelula.Instancia.CrieCelulaGenerica(iconeFa: "", titulo: "Anexos",
                                                                             subTitulo: "",
                                                                             objeto: ((int)(Enumeradores.AcoesCelulaGenerica.AnexoCliente)),
                                                                             indicador: Enumeradores.IndicadorCellView.Go,
                                                                             observacoesAdicionais: ""));

                //caso o cliente tenha alguma observacao, cria celula para entrar nela
                if (!string.IsNullOrEmpty(Cliente.Observacao))
                {
                    // Because this cell exists only when Observacao is non-empty, ShowObservacao
                    // is reached only with text to display.
                    itensInfoClienteAdd.Add(UtilCelula.Instancia.CrieCelulaGenerica(iconeFa: "", titulo: "Observação",
                                                                                 subTitulo: "",
                                                                                 objeto: ((int)(Enumeradores.AcoesCelulaGenerica.Observacao)),
                                                                                 indicador: Enumeradores.IndicadorCellView.Go,
                                                                                 observacoesAdicionais: ""));
                }

                ItensInfoCliente.AddRangeSafe(itensInfoClienteAdd);
                OnPropertyChanged(nameof(ItensInfoCliente));
            }
            catch (Exception ex)
            {
                // The error is shown on screen and the method returns normally. Properties
                // assigned before the failure keep their new values, and the cells gathered so far
                // are not added.
                UtilEx.MostreExTela(ex);
            }
        }

        /// <summary>
        /// Index is the code stored on each cell, an AcoesCelulaGenerica value cast to int, not a
        /// list position. Unknown codes are ignored.
        /// </summary>
        public void TrataItemSelecionado(int Index)
        {
            switch (Index)
            {
                case (int)Enumeradores.AcoesCelulaGenerica.AnotacaoCliente:
                    ShowAnotacoes();
                    break;
                case (int)Enumeradores.AcoesCelulaGenerica.AnexoCliente:
                    ShowAnexos();
                    break;
                case (int)Enumeradores.AcoesCelulaGenerica.Observacao:
                    ShowObservacao();
                    break;
                case (int)Enumeradores.AcoesCelulaGenerica.ContatosCliente:
                    ShowContatos();
                    break;
                case (int)Enumeradores.AcoesCelulaGenerica.Historico:
                    MostreHistorico();
                    break;
                case (int)Enumeradores.AcoesCelulaGenerica.OrcamentoCliente:
                    ShowOrcamentos();
                    break;
                case (int)Enumeradores.AcoesCelulaGenerica.EquipamentosCliente:
                    ShowEquipamentos();
                    break;
            }
        }

        /// <summary>
        /// The trace is recorded only after Navegue completes, so if the navigation throws, no
        /// trace is written.
        /// </summary>
        private async void AbrirDestinoCliente()
        {
            await UtilCliente.Instancia.Navegue(Cliente);
            UtilTrace.Instancia.TraceAcao("Cliente/Leve-me ao local");
        }

        private async void AbrirNumerosTelefone()
        {
            // When the client has no phone contact, the second button, "Ver contatos", returns
            // false and opens the contact list instead.
            if (!string.IsNullOrEmpty(Cliente.Contato))
            {
                // The phone action takes the whole client, and the trace follows the call.
                UtilCliente.Instancia.Telefone(Cliente);
                UtilTrace.Instancia.TraceAcao("Cliente/Telefone");
            }

            else
            {
                if(!await UtilDisplayAlert.DisplayAlertYesNo("O cliente selecionado não possui telefones cadastrados", "Desculpa","Ok, entendi", "Ver contatos"))
                ShowContatos();
            }
        }

        private async void ShowEquipamentos()
        {
            // The list holds a single filter that selects the equipment linked to this client,
            // keyed by its absolute code rather than its internal code.
            List<FiltroVinculoEquipamento> listaVinculoEOutrosClientes = new List<FiltroVinculoEquipamento>()
                                                                             {FiltroVinculoEquipamento.EquipamentosDoCliente(Cliente.CodigoAbsoluto) };
            UtilTrace.Instancia.TraceAcao("Cliente/Equipamentos");
            await VelneviaNavegacao.PushNavegacao<EquipamentoViewModel, EquipamentoView>(true, Enumeradores.ContextoTelaEquipamento.Cliente,
                                                                                   listaVinculoEOutrosClientes, 0, 0, null);
        }

        private async void ShowContatos()
        {
            // The absolute code is converted to int for the query, so a value outside the int
            // range throws OverflowException.
            List<ContatoCliente> contatosList = ServicoDeCliente.ObtenhaServico().ConsultarTodosContatosCliente(Convert.ToInt32(Cliente.CodigoAbsoluto), Cliente.CodigoInterno);
                                                                            
            // Contacts are converted to the generic form before the search. An empty query result
            // still opens the search with an empty list.
            await PesquisaItem.Instancia.PesquiseContatos(ContatosClienteToGenerico(contatosList), false, false, false, Cliente, false);
        }

        private async void AbrirEdicaoCliente()
        {
            // This uses the same connectivity rule as creating a client, since editing goes
            // through the same NovoCliente flow.
            if(!UtilAmbiente.PermiteCpfCnpjDuplicado && !UtilAmbiente.EstaConectado())
            {
                await UtilDisplayAlert.DisplayAlertOk("Para cadastrar um cliente é necessário conexão com a internet");
                return;
            }

            // Passing the current client as cliente makes the NovoCliente flow act on this record
            // instead of creating a blank one.
            await UtilCliente.Instancia.NovoCliente(false, cliente:Cliente);
        }

        private void ShowOrcamentos()
        {
            // Budgets are keyed by the client's internal code, while equipment and history use the
            // absolute code. A client known only locally can therefore still reach this screen.
            ContextoDeOrcamento contexto = new ContextoDeOrcamento
            {
                Contexto = Enumeradores.ContextoNovoOrcamento.ViaCliente,
                ChaveInterna = Cliente.CodigoInterno
            };

            UtilOrcamento.Instancia.MostreDetalhesOrcamentoByClienteOuTask(contexto);
        }

        private async void ShowAnexos()
        {
            // The whole Cliente object is handed to the attachments screen, as it is to the
            // annotations and history screens.
            await VelneviaNavegacao.PushNavegacao<ClienteAnexosViewModel, ClienteAnexosView>(true, Cliente);
        }

        private async void ShowObservacao() => await UtilDisplayAlert.DisplayAlertOk(Cliente.Observacao);

        private async void ShowAnotacoes()
        {
            await VelneviaNavegacao.PushNavegacao<ClienteAnotacoesViewModel, ClienteAnotacoesView>(true, Cliente);
        }
        private async void MostreHistorico()
        {
            // Only clients with a positive absolute code get a history screen. Otherwise the user
            // is told there is no history.
            if (Cliente.CodigoAbsoluto > 0)
            {
                UtilTrace.Instancia.TraceAcao("Cliente/Historico de tarefas");
                await VelneviaNavegacao.PushNavegacao<TarefaHistoricoViewModel, TarefaHistoricoView>(true, Cliente);
            }
            else
            {
                await UtilDisplayAlert.DisplayAlertOk("Nenhum histórico encontrado para este cliente.");
            }
        }

        /// <summary>
        /// Public so it can be bound to the NovaTarefa command. The task is created for the logged
        /// user at the current time, with the by-client creation context.
        /// </summary>
        public async void AbraNovaTarefa()
        {
            //cria a tarefa e caso a tarefa nao tenha sido criada por algum motivo, descarta o atual click sem mostrar nada para o usuario
            Tarefa T = await UtilTarefa.Instancia.NovaTarefa(UtilAmbiente.UserLogado.Codigo, Cliente, DateTime.Now, Enumeradores.ContextoCriacaoTarefa.ByCliente);
            if (T != null)
            {
                UtilTrace.Instancia.TraceAcao("Cliente/Nova tarefa");

                // Opt is true when the user taps "Ver tarefa". "Sair" leaves the user on this
                // screen.
                bool Opt = await UtilDisplayAlert.DisplayAlertCustom("Tarefa salva com sucesso.", "Ver tarefa", "Sair");

                // Navigation is pushed on the main thread because the dialog result may come back
                // on another thread.
                Device.BeginInvokeOnMainThread(async () => {
                    if (Opt)
                    {
                        // T.Reload() re-reads the saved task so the task screen opens with the
                        // stored record rather than the object the creation flow returned.
                        await VelneviaNavegacao.PushNavegacao<TarefaShowViewModel, TarefaShowView>(true, T.Reload());
                    }
                });
            }
        }

        /// <summary>
        /// Each ContatoCliente maps to exactly one ContatoGenerico in the same order, so an empty
        /// input gives an empty list. CodigoApp and Codigo are set to 0, and every contact is
        /// marked editable and selected.
        /// </summary>
        private List<ContatoGenerico> ContatosClienteToGenerico(List<ContatoCliente> listaContatos)
        {
            List<ContatoGenerico> contatoGenericos = new List<ContatoGenerico>();

            foreach (ContatoCliente contato in listaContatos)
            {
                contatoGenericos.Add(new ContatoGenerico()
                {
                    CodigoApp = 0,
                    Codigo = 0,
                    CodigoAbsoluto = contato.CodigoAbsoluto,
                    CodigoInterno = contato.CodigoInterno,
                    CodigoCliente = contato.CodigoCliente,
                    CodigoInternoCliente = contato.CodigoInternoCliente,
                    Nome = contato.Nome,
                    Cargo = contato.Cargo,
                    Email = contato.Email,
                    Fone = contato.Telefone,
                    PodeAlterar = true,
                    Selecionado = true
                });
            }
            return contatoGenericos;
        }

        private async void ForcaSyncCliente()
        {
            // The isBusy flag prevents overlapping downloads and is reset on every path.
            if (!isBusy)
            {
                isBusy = true;
                // The confirmation, the download and the rebuild all run inside Task.Run. The
                // outer await therefore completes only when the whole sequence has finished or
                // failed.
                await Task.Run(async () =>
                {
                    try
                    {
                        if (await UtilDisplayAlert.DisplayAlertYesNo("Atenção! o download pode demorar um pouco. Tem Certeza que deseja continuar?", "Velnevia", "Sim", "Não"))
                        {
                            await UtilProgressao.InvokeShowAsync(async () =>
                            {
                                // This downloads only this client by absolute code, then rebuilds
                                // the cards from the client as stored.
                                await WebServiceCliente.CarregueCliente(Cliente.CodigoAbsoluto, true);
                                // Reload re-reads the client after the download so that
                                // MostreDados builds the labels and cells from the new data rather
                                // than the old object.
                                Cliente = Cliente.Reload();
                                MostreDados();
                            });
                        }

                        // This line is also reached when the user answers "Não", which releases
                        // the flag without downloading anything.
                        isBusy = false;
                    }
                    catch (Exception ex)
                    {
                        UtilEx.MostreExTela(ex);
                        isBusy = false;
                    }
                });
            }

        }
    }
}
