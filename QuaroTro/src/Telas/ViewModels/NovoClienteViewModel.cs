/*
 * Drives a screen that either creates a new customer or edits an existing one, depending on
 * whether a Cliente is passed to the constructor. The caller must set Navegacao and then call
 * PosConstrutor, which fills the labels and wires the save and back actions. Phones, emails and
 * customer groups are held as tag collections and turned into comma-separated strings on save.
 * SalveCliente validates with ClienteOk and builds a Cliente. It then hands the customer to the
 * NovoCliente callback, creates it through SalveNovoCliente (which also stores its contacts), or
 * updates it through the customer service. A duplicate CPF/CNPJ is recognised by the text of the
 * thrown exception's message.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.ObjectModel;
using QuaroTro.Recursos;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Agenda;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Telas.Views;
using QuaroTro.Telas.Views.Agenda;
using QuaroTro.Util;
using QuaroTro.UtilUx;
using CydaTro.Objetos;
using CydaTro.Servicos;
using Xamarin.Forms;
using CydaTro;

namespace QuaroTro.Telas.ViewModels
{
    /// <summary>
    /// Create mode and edit mode share every field; clienteEdicao being null or not is what
    /// separates them throughout.
    /// </summary>
    public class NovoClienteViewModel : BaseViewModel, INavegacaoView
    {
        /// <summary>
        /// Position given at construction. It is the search origin in PickEndereco and the fallback
        /// latitude/longitude when no Endereco is chosen.
        /// </summary>
        private Gps Posicao { get; set; }
        /// <summary>
        /// Selects "Pronto" instead of "Salvar" on the second button. Together with
        /// UtilAmbiente.PermiteCpfCnpjDuplicado, it makes a new customer go to NovoCliente unsaved.
        /// </summary>
        private bool ehByTarefaNoLocal { get; set; }
        /// <summary>
        /// When true, a created customer is passed to NovoCliente after the success alert, instead
        /// of offering a new task and navigating back.
        /// </summary>
        private bool ehTaskParaColaborador { get; set; }
        /// <summary>
        /// Null means create mode. Non-null means edit mode, where address permission checks and
        /// the update path apply.
        /// </summary>
        private Cliente clienteEdicao { get; set; }

        private string _txtNomeCliente;
        private string _txtContato;
        private List<string> _txtContatoFormatado;
        private string _txtEmail;
        private string _tituloPage;
        private string _tituloCpfCnpj;
        private string _txtCPFCnpj;
        private bool _showLimparEndereco;

        /// <summary>
        /// Dereferenced in ConfigureNavegacao, so it must be assigned before PosConstrutor runs.
        /// </summary>
        public NavegacaoViewModel Navegacao { get; set; }

        /// <summary>
        /// Each tag's Descricao holds the phone as typed; punctuation is stripped only when
        /// ListTelefonesToString builds the saved string.
        /// </summary>
        public ObservableCollection<TagGenerica> ListaTelefones { get; set; }

        public ObservableCollection<TagGenerica> ListaEmails { get; set; }

        /// <summary>
        /// Each tag's ObjetoGenerico holds a group code; ListGruposToString joins these codes.
        /// </summary>
        public ObservableCollection<TagGenerica> ListaGruposCliente { get; set; }

        /// <summary>
        /// Contacts gathered in create mode by PickContato; they are linked to the customer and
        /// saved only after SalveNovoCliente creates it. The edit path does not use this list.
        /// </summary>
        private List<ContatoCliente> Contatos { get; set; }


        /// <summary>
        /// Expression-bodied, so every read of a command property builds a new Command around the
        /// same method.
        /// </summary>
        public Command EscolhaEndereco => new Command(PickEndereco);

        public Command LimparEndereco => new Command(LimparCampoEndereco);

        public Command EscolhaSegmento => new Command(PickSegmento);

        public Command EscolhaContatos => new Command(PickContato);

        public Command LocalizacaoAtual => new Command(PickEnderecoAtual);

        public Command EscolhaGrupoDeCliente => new Command(PickGrupoDeCliente);

        public Command InserirNovoTelefone => new Command(InserirTelefone);

        public Command InserirNovoEmail => new Command(InserirEmail);

        public Command EmailExcluido => new Command(ExcluirEmail);

        public Command TelefoneExcluido => new Command(ExcluirTelefone);

        public Command GrupoExcluido => new Command(ExcluirGrupo);

        /// <summary>
        /// Set by the caller. It is executed with null when the user leaves through the back
        /// confirmation, with the unsaved Cliente in the no-duplicate-check flow, and with the
        /// created customer in the collaborator flow.
        /// </summary>
        public Command<Cliente> NovoCliente { get; set; }

        public Segmento Segmento { get; set; }

        /// <summary>
        /// Last group given to UpdateGrupoDeCliente; its code is sent as a separate constructor
        /// argument next to the joined group list.
        /// </summary>
        public GrupoDeCliente Grupo { get; set; }

        /// <summary>
        /// Count shown by MostreDadosContato; it is not updated by UpdateContatos elsewhere in this
        /// class.
        /// </summary>
        public int QtdContatos { get; set; }

        /// <summary>
        /// Null means no address chosen; change it through UpdateEndereco so the label, colour,
        /// font and clear button stay in step.
        /// </summary>
        public Endereco Endereco { get; set; }

        public string txtNomeCliente
        {
            get => _txtNomeCliente;
            set => SetProperty(ref _txtNomeCliente, value);
        }

        public string txtContato
        {
            get => _txtContato;
            set => SetProperty(ref _txtContato, value);
        }

        public List<string> txtContatoFormatado
        {
            get => _txtContatoFormatado;
            set => SetProperty(ref _txtContatoFormatado, value);
        }

        public string txtEmail
        {
            get => _txtEmail;
            set => SetProperty(ref _txtEmail, value);
        }

        public string TituloPage
        {
            get => _tituloPage;
            set => SetProperty(ref _tituloPage, value);
        }

        public string TituloCpfCnpj
        {
            get => _tituloCpfCnpj;
            set => SetProperty(ref _tituloCpfCnpj, value);
        }

        public string txtCPFCnpj
        {
            get => _txtCPFCnpj;
            set => SetProperty(ref _txtCPFCnpj, value);
        }

        /// <summary>
        /// Looked up in the application resources on every read, so the key must exist there or the
        /// lookup fails.
        /// </summary>
        private Color Titulo => (Color)Application.Current.Resources["CorPadraoTitulo"];
        private Color FonteCinza => (Color)Application.Current.Resources["CorPadraoSubTitulo"];

        private string SemiBoldFont => ComponenteForms.SemiBoldFont;


        private string MediumFont => ComponenteForms.MediumFont;

        public bool showLimparEndereco
        {
            get => _showLimparEndereco;
            set => SetProperty(ref _showLimparEndereco, value);
        }

        private string _txtContatosCliente;

        public string txtContatosCliente
        {
            get => _txtContatosCliente;
            set => SetProperty(ref _txtContatosCliente, value);
        }

        private bool _showDadosNegados;

        /// <summary>
        /// True in create mode; in edit mode it ends false unless the logged user has
        /// PodeVerContatosDoCliente.
        /// </summary>
        public bool ShowDadosNegados
        {
            get => _showDadosNegados;
            set => SetProperty(ref _showDadosNegados, value);
        }

        private bool _showEdicaoEndereco;

        /// <summary>
        /// Cleared in edit mode when the logged user lacks PodeEditarEnderecoCliente.
        /// </summary>
        public bool ShowEdicaoEndereco
        {
            get => _showEdicaoEndereco;
            set => SetProperty(ref _showEdicaoEndereco, value);
        }

        private string _txtEndereco;

        public string txtEndereco
        {
            get => _txtEndereco;
            set => SetProperty(ref _txtEndereco, value);
        }

        private Color _corEndereco;

        public Color corEndereco
        {
            get => _corEndereco;
            set => SetProperty(ref _corEndereco, value);
        }

        private string _fontFEndereco;

        public string fontFEndereco
        {
            get => _fontFEndereco;
            set => SetProperty(ref _fontFEndereco, value);
        }

        private string _txtSegmento;

        public string txtSegmento
        {
            get => _txtSegmento;
            set => SetProperty(ref _txtSegmento, value);
        }

        private Color _corSegmento;

        public Color corSegmento
        {
            get => _corSegmento;
            set => SetProperty(ref _corSegmento, value);
        }

        private string _fontFSegmento;

        public string fontFSegmento
        {
            get => _fontFSegmento;
            set => SetProperty(ref _fontFSegmento, value);
        }

        private string _txtGrupoDeCliente;

        public string txtGrupoDeCliente
        {
            get => _txtGrupoDeCliente;
            set => SetProperty(ref _txtGrupoDeCliente, value);
        }

        private Color _corGrupoDeCliente;

        public Color corGrupoDeCliente
        {
            get => _corGrupoDeCliente;
            set => SetProperty(ref _corGrupoDeCliente, value);
        }

        private string _fontFGrupoDeCliente;

        public string fontFGrupoDeCliente
        {
            get => _fontFGrupoDeCliente;
            set => SetProperty(ref _fontFGrupoDeCliente, value);
        }

        private bool _showEscolhaGrupo;

        public bool showEscolhaGrupo
        {
            get => _showEscolhaGrupo;
            set => SetProperty(ref _showEscolhaGrupo, value);
        }

        /// <summary>
        /// Only stores its arguments and creates empty collections; every label is set later by
        /// PosConstrutor.
        /// </summary>
        public NovoClienteViewModel(bool ehTaskNoLocal, Gps PosicaoAtual, Cliente cliente, bool ehTaskParaColaborador = false)
        {
            clienteEdicao = cliente;
            ShowDadosNegados = true;
            ShowEdicaoEndereco = true;
            Contatos = new List<ContatoCliente>();
            ListaTelefones = new ObservableCollection<TagGenerica>();
            ListaEmails = new ObservableCollection<TagGenerica>();
            ListaGruposCliente = new ObservableCollection<TagGenerica>();
            ehByTarefaNoLocal = ehTaskNoLocal;
            this.ehTaskParaColaborador = ehTaskParaColaborador;
            Posicao = PosicaoAtual;
        }

        /// <summary>
        /// Step order matters here. The default title and contact label are set first so that
        /// PreencherDadosEdicao can override them. UpdateEndereco(Endereco) then reapplies whatever
        /// address edit mode built, or the placeholder in create mode. UpdateGrupoDeCliente() with
        /// no argument sets Grupo to null and resets the group label, while tags already added stay
        /// in ListaGruposCliente.
        /// </summary>
        public void PosConstrutor()
        {
            TituloPage = "Novo cliente";
            // The asterisk marks the field as required when the environment demands CPF/CNPJ;
            // ClienteOk enforces the same flag.
            TituloCpfCnpj = UtilAmbiente.ObrigatorioCpfCNPJCliente ? "CPF/CNPJ*" : "CPF/CNPJ";

            MostreDadosContato();

            if (clienteEdicao != null)
            {
                PreencherDadosEdicao();
            }

            ConfigureNavegacao();
            UpdateEndereco(Endereco);
            UpdateSegmento(Segmento);
            UpdateGrupoDeCliente();
        }

        /// <summary>
        /// Both the second button and the back action are replaced on every call, so calling this
        /// again rebinds them to this instance.
        /// </summary>
        private void ConfigureNavegacao()
        {
            Navegacao.TextoSegundoBotao = ehByTarefaNoLocal ? "Pronto" : "Salvar";
            Navegacao.SegundoBotao = new Command(SalveCliente);

            Navegacao.AcaoVoltar = async b =>
            {
                // Leaving happens only on a false result. NovoCliente then receives null before
                // navigation goes back, and nothing typed is saved.
                if (!await UtilDisplayAlert.DisplayAlertYesNo("Algumas informações ainda não foram salvas e serão perdidas. Tem certeza que gostaria de sair?", "Atenção", "Ficar", "Sair"))
                {
                    NovoCliente?.Execute(null);
                    VelneviaNavegacao.Voltar();
                }
            };
        }

        /// <summary>
        /// Copies the stored customer into the editable fields. Contact count and labels are
        /// refreshed at the end, so this must run before the generic label updates in
        /// PosConstrutor.
        /// </summary>
        private void PreencherDadosEdicao()
        {
            TituloPage = "Editar cliente";
            ShowDadosNegados = false;
            txtNomeCliente = clienteEdicao.Nome;

            if (!UtilAmbiente.UserLogado.PodeEditarEnderecoCliente)
            {
                ShowEdicaoEndereco = false;
            }

            // The address is rebuilt only when both coordinates are non-zero. For example, a
            // customer at latitude 0 keeps Endereco null and shows the "Endereço" placeholder.
            if (clienteEdicao.Latitude != 0 && clienteEdicao.Longitude != 0)
            {
                Endereco = new Endereco()
                {
                    DescricaoEndereco = clienteEdicao.Endereco,
                    NomeLocal = clienteEdicao.Endereco,
                    Complemento = clienteEdicao.Complemento,
                    Latitude = clienteEdicao.Latitude,
                    Longitude = clienteEdicao.Longitude
                };
            }

            // The formatted value is used only when the raw CPF/CNPJ is non-empty, so an absent
            // document shows as an empty field rather than a formatted blank.
            txtCPFCnpj = string.IsNullOrEmpty(clienteEdicao.CPFouCnpj) ? null : clienteEdicao.CpfCnpjFormatado;

            // Both helpers are async void and post each tag to the main thread, so the tags can
            // appear after this method has returned.
            StringTelefonesToList(clienteEdicao.Contato);
            StringEmailsToList(clienteEdicao.Email);

            if (clienteEdicao.CodigoSegmento != 0)
            {
                // FirstOrDefault yields null for a code missing from the service list, which
                // UpdateSegmento later shows as "Selecione".
                Segmento = ServicoDeCliente.ObtenhaServico().ObtenhaSegmentos().Where(x => x.Codigo == clienteEdicao.CodigoSegmento).FirstOrDefault();
            }

            if (UtilAmbiente.UserLogado.PodeVerContatosDoCliente)
            {
                ShowDadosNegados = true;
            }

            // The stored value is a comma-separated code list. For "3,7", groups 3 and 7 are
            // looked up and each becomes a tag. A code not found gives null, and
            // UpdateGrupoDeCliente(null) adds no tag. Convert.ToInt64 throws on a piece that is
            // not numeric.
            if (!string.IsNullOrEmpty(clienteEdicao.CodigosGrupoCliente))
            {
                var codigosGruposCliente = clienteEdicao.CodigosGrupoCliente.Split(',');

                foreach (var grupo in codigosGruposCliente)
                {
                    ServicoDeCliente.ObtenhaServico().ObtenhaGruposDeClienteEscolha();

                    UpdateGrupoDeCliente(ServicoDeCliente.ObtenhaServico().ObtenhaGruposDeClienteEscolha().Where(x => x.Codigo == Convert.ToInt64(grupo)).FirstOrDefault());
                }
            }

            // Counts the contacts already stored for this customer. CodigoAbsoluto is narrowed to
            // int for the query.
            QtdContatos = ServicoDeCliente.ObtenhaServico().ConsultarTodosContatosCliente(Convert.ToInt32(clienteEdicao.CodigoAbsoluto), clienteEdicao.CodigoInterno).Count();

            MostreDadosContato();
        }

        /// <summary>
        /// A null address shows the "Endereço" placeholder in title colour and semibold with no
        /// clear button. Otherwise the formatted address is shown in grey medium with the clear
        /// button. The final check hides clearing in edit mode for users without address
        /// permission, whatever the address.
        /// </summary>
        private void UpdateEndereco(Endereco E = null)
        {
            Endereco = E;
            if (E == null)
            {
                txtEndereco = "Endereço";
                corEndereco = Titulo;
                fontFEndereco = SemiBoldFont;
                showLimparEndereco = false;

            }
            else
            {
                txtEndereco = !string.IsNullOrWhiteSpace(E.EnderecoFormatado) ? E.EnderecoFormatado : "";
                corEndereco = FonteCinza;
                fontFEndereco = MediumFont;
                showLimparEndereco = true;
            }

            if (clienteEdicao != null && !UtilAmbiente.UserLogado.PodeEditarEnderecoCliente)
            {
                showLimparEndereco = false;
            }
        }

        /// <summary>
        /// Same permission guard as PickEndereco, so the command does nothing even if the view
        /// still fires it.
        /// </summary>
        private void LimparCampoEndereco()
        {
            if (clienteEdicao != null && !UtilAmbiente.UserLogado.PodeEditarEnderecoCliente)
            {
                return;
            }

            UpdateEndereco(null);
        }

        /// <summary>
        /// Both branches use the grey colour; only the text and the font weight tell an empty
        /// choice from a chosen segment.
        /// </summary>
        private void UpdateSegmento(Segmento S = null)
        {
            Segmento = S;
            if (S == null)
            {
                txtSegmento = "Selecione";
                corSegmento = FonteCinza;
                fontFSegmento = SemiBoldFont;
            }
            else
            {
                txtSegmento = UtilString.FormataNome(S.Descricao);
                corSegmento = FonteCinza;
                fontFSegmento = MediumFont;
            }
        }

        /// <summary>
        /// The label always returns to "Selecione" because chosen groups are shown as tags rather
        /// than in the label. It is async void, so callers do not wait for the tag to be added.
        /// </summary>
        private async void UpdateGrupoDeCliente(GrupoDeCliente G = null)
        {
            Grupo = G;

            txtGrupoDeCliente = "Selecione";
            corGrupoDeCliente = FonteCinza;
            fontFGrupoDeCliente = SemiBoldFont;

            // adicionar na tag
            if (Grupo != null)
            {
                await ListaGruposCliente.AddSafeAsync(new TagGenerica()
                {
                    ObjetoGenerico = Grupo.Codigo,
                    Descricao = Grupo.Descricao,
                    HabilitaEdicao = true
                });
            }
        }

        private void UpdateContatos(int qtdContatos = 0)
        {
            QtdContatos = qtdContatos;
            txtContatosCliente = "Contatos " + qtdContatos.ToString();
        }

        /// <summary>
        /// Bound to the second navigation button as async void, so every failure is caught here. A
        /// message containing the duplicate CPF/CNPJ text gets its own alert; other exceptions go
        /// to UtilEx. When ClienteOk fails, its alert is the only effect.
        /// </summary>
        private async void SalveCliente()
        {
            try
            {
                if (clienteEdicao == null)
                {
                    if (ClienteOk())
                    {
                        var txt_telefones = await ListTelefonesToString();
                        var txt_emails = await ListEmailsToString();
                        var txt_grupos = await ListGruposToString();

                        // Coordinates come from the chosen address, else from the starting GPS
                        // position, else 0. For example, with no address and a null Posicao, the
                        // customer is built at 0,0. The CPF/CNPJ is stored as digits only.
                        var cliente = new Cliente(0,
                                                  txtNomeCliente,
                                                  Endereco?.EnderecoToSave,
                                                  Endereco != null ? Endereco.Latitude : Posicao?.Latitude ?? 0,
                                                  Endereco != null ? Endereco.Longitude : Posicao?.Longitude ?? 0,
                                                  txt_telefones,
                                                  txt_emails,
                                                  true, true, "",
                                                  Segmento == null ? 0 : Segmento.Codigo,
                                                  string.Empty,
                                                  string.Empty,
                                                  string.Empty,
                                                  Endereco?.Complemento,
                                                  txt_grupos,
                                                  Grupo == null ? 0 : Grupo.Codigo,
                                                  false)
                        {
                            CPFouCnpj = UtilString.ApenasNumeros(txtCPFCnpj)
                        };

                        cliente.ContatosToSalve = Contatos;

                        // In this case the customer is not saved here; the caller receives the
                        // built object and decides what to do with it.
                        if (ehByTarefaNoLocal && UtilAmbiente.PermiteCpfCnpjDuplicado)
                        {
                            NovoCliente?.Execute(cliente);
                        }
                        else
                        {
                            await SalveNovoCliente(cliente);
                        }

                        return;
                    }
                }
                else
                {
                    if (ClienteOk())
                    {
                        var txt_telefones = await ListTelefonesToString();
                        var txt_emails = await ListEmailsToString();
                        var txt_grupos = await ListGruposToString();

                        // Keeps the existing CodigoAbsoluto and CodigoInterno so the update
                        // targets the same stored customer.
                        var cliente = new Cliente(clienteEdicao.CodigoAbsoluto,
                                                  txtNomeCliente,
                                                  Endereco?.EnderecoToSave,
                                                  Endereco != null ? Endereco.Latitude : Posicao?.Latitude ?? 0,
                                                  Endereco != null ? Endereco.Longitude : Posicao?.Longitude ?? 0,
                                                  txt_telefones,
                                                  txt_emails,
                                                  true,
                                                  true,
                                                  string.Empty,
                                                  Segmento == null ? 0 : Segmento.Codigo,
                                                  string.Empty,
                                                  string.Empty,
                                                  string.Empty,
                                                  Endereco?.Complemento,
                                                  txt_grupos,
                                                  Grupo == null ? 0 : Grupo.Codigo,
                                                  true)
                        {
                            CPFouCnpj = UtilString.ApenasNumeros(txtCPFCnpj),
                            CodigoInterno = clienteEdicao.CodigoInterno
                        };

                        // The update call is synchronous. Contacts are not part of it; in edit
                        // mode they are handled through the search opened by PickContato.
                        ServicoDeCliente.ObtenhaServico().AtualizeCliente(cliente.CodigoInterno, cliente.CodigoAbsoluto, cliente.Nome, cliente.Endereco, cliente.Contato, cliente.Email, cliente.Latitude, cliente.Longitude, cliente.Complemento, cliente.CodigoSegmento, cliente.CodigosGrupoCliente, cliente.CPFouCnpj, false);

                        // After the success alert, the "reload" message lets subscribers refresh
                        // before this screen navigates back.
                        await UtilProgressao.InvokeShowAsync(async () =>
                        {
                            await UtilDisplayAlert.DisplayAlertOk("Cliente editado com sucesso");
                            MessagingCenter.Send(this, "reload");
                            VelneviaNavegacao.Voltar();
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                if (ValidaCPFCNPJDuplicado(ex))
                {
                    ShowAlertCPFCNPJDuplicado();
                }
                else
                {
                    UtilEx.MostreExTela(ex);
                }
            }
        }

        /// <summary>
        /// Runs inside the progress indicator. The customer is saved first so its codes exist, then
        /// each pending contact is linked to them and saved locally. When the device is online,
        /// each contact is also sent to the server and marked as saved there. Exceptions other than
        /// the duplicate CPF/CNPJ show the no-internet alert.
        /// </summary>
        private async Task SalveNovoCliente(Cliente C)
        {
            await UtilProgressao.InvokeShowAsync(async () =>
            {
                try
                {
                    var ClienteCriado = await ServicoDeCliente.ObtenhaServico().SalveClienteFromApp(C);

                    foreach (var contato in Contatos)
                    {
                        contato.CodigoCliente = ClienteCriado.CodigoAbsoluto;
                        contato.CodigoInternoCliente = ClienteCriado.CodigoInterno;

                        // The local save returns the contact's internal code, which the server
                        // update and the saved-on-server marking both depend on.
                        var codigoContato = ServicoDeCliente.ObtenhaServico().SalveContatoCliente(contato);
                        contato.CodigoInterno = codigoContato;

                        if (UtilAmbiente.StatusConexaoInternet == Enumeradores.StatusInternet.Conectado)
                        {
                            await ServicoDeCliente.ObtenhaServico().SalveContatoClienteFromAppAsync(contato);
                            ServicoDeCliente.ObtenhaServico().AtualizeContatoEdicaoSalvaServidor(contato.CodigoInterno);
                        }
                    }

                    if (ehTaskParaColaborador)
                    {
                        await UtilDisplayAlert.DisplayAlertOk("Cliente salvo com sucesso");

                        NovoCliente?.Execute(ClienteCriado);
                    }
                    else
                    {
                        // A true result from the custom alert starts a task for the new customer,
                        // dated now and created in the by-customer context.
                        if (await UtilDisplayAlert.DisplayAlertCustom("Cliente salvo com sucesso", "Nova tarefa", "Sair"))
                        {
                            var NovaTask = await UtilTarefa.Instancia.NovaTarefa(UtilAmbiente.UserLogado.Codigo, ClienteCriado, UtilData.Now(), Enumeradores.ContextoCriacaoTarefa.ByCliente);

                            if (NovaTask != null)
                            {
                                if (await UtilDisplayAlert.DisplayAlertCustom("Tarefa salva com sucesso.", "Ver tarefa", "Sair"))
                                {
                                    // Navigation to the task is posted to the main thread because
                                    // this code runs inside the progress callback.
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await VelneviaNavegacao.PushNavegacao<TarefaShowViewModel, TarefaShowView>(true, NovaTask.Reload(false));
                                    });
                                }
                            }
                        }

                        VelneviaNavegacao.Voltar();
                    }
                }
                catch (Exception ex)
                {
                    if (ValidaCPFCNPJDuplicado(ex))
                    {
                        ShowAlertCPFCNPJDuplicado();
                    }
                    else
                    {
                        UtilDisplayAlert.ShowAlertSemInternet();
                    }
                }
            });
        }

        /// <summary>
        /// Checks run in order, and the first failure shows an alert and returns false; the alerts
        /// are not awaited. Passing the name check also filters the characters of the pending phone
        /// text as a side effect.
        /// </summary>
        private bool ClienteOk()
        {
            if (string.IsNullOrEmpty(txtNomeCliente))
            {
                UtilDisplayAlert.DisplayAlertOk("Informe o nome do cliente.");
                return false;
            }
            else
            {
                if (!string.IsNullOrEmpty(txtContato))
                {
                    txtContato = UtilString.FiltraCaracteresTelefone(txtContato);
                }
            }

            if (Endereco == null && !UtilAmbiente.UserLogado.PodeCriarClienteSemEndereco)
            {
                UtilDisplayAlert.DisplayAlertOk("Informe o endereço do cliente.");
                return false;
            }

            // Must come before the format checks, because those are skipped entirely for an empty
            // CPF/CNPJ.
            if (UtilAmbiente.ObrigatorioCpfCNPJCliente && string.IsNullOrEmpty(txtCPFCnpj))
            {
                UtilDisplayAlert.DisplayAlertOk("Informe o CPF ou CNPJ do cliente.");

                return false;
            }

            // Checks the email still typed in the input, not the listed tags, so an invalid draft
            // blocks saving.
            if (!string.IsNullOrEmpty(txtEmail))
            {
                if (txtEmail.Length > 0 && !UtilEmail.ValidaEnderecoEmail(txtEmail))
                {
                    UtilDisplayAlert.DisplayAlertOk("Email inválido.");
                    return false;
                }
            }

            // Only digits are counted. "123.456.789-09" gives 11 digits and goes to the CPF check,
            // 14 digits go to the CNPJ check, and 12 digits are rejected outright.
            if (!string.IsNullOrEmpty(txtCPFCnpj))
            {
                string cpfCnpj = UtilString.ApenasNumeros(txtCPFCnpj);

                if (cpfCnpj.Length != 14 && cpfCnpj.Length != 11)
                {
                    UtilDisplayAlert.DisplayAlertOk("CPF ou CNPJ inválido.");
                    return false;
                }

                if (cpfCnpj.Length == 11 && !UtilString.CpfEhValido(cpfCnpj))
                {
                    UtilDisplayAlert.DisplayAlertOk("CPF inválido.");
                    return false;
                }

                if (cpfCnpj.Length == 14 && !UtilString.CnpjEhValido(cpfCnpj))
                {
                    UtilDisplayAlert.DisplayAlertOk("Cnpj inválido.");
                    return false;
                }
            }


            return true;
        }

        /// <summary>
        /// Searches around the starting position; a cancelled search returns null and leaves the
        /// current address unchanged.
        /// </summary>
        private async void PickEndereco()
        {
            if (clienteEdicao != null && !UtilAmbiente.UserLogado.PodeEditarEnderecoCliente)
            {
                return;
            }

            var Ret = await UtilEnderecoMobile.Instancia.Pesquise(Posicao) as Endereco;

            if (Ret != null)
            {
                UpdateEndereco(Ret);
            }
        }

        /// <summary>
        /// Takes the first suggestion. When GPS gives no position, that suggestion is a placeholder
        /// named "Localização atual" with ehSugestaoDeLocalizacaoAtual set and no coordinates.
        /// </summary>
        private async void PickEnderecoAtual()
        {
            var enderecos = await GetEnderecosParaSugestao();

            if (enderecos.Count > 0)
            {
                UpdateEndereco(enderecos[0]);
            }
        }

        private Gps PosicaoAtual { get; set; }

        /// <summary>
        /// PosicaoAtual is cleared first, so the conditional inside always asks GPS for a fresh
        /// fix. The TaskCompletionSource carries the list out of the progress callback to the
        /// caller.
        /// </summary>
        private async Task<List<Endereco>> GetEnderecosParaSugestao()
        {
            var Ret = new TaskCompletionSource<List<Endereco>>();

            PosicaoAtual = null;

            await UtilProgressao.InvokeShowAsync(async () =>
            {
                PosicaoAtual = PosicaoAtual == null ? await GpsForms.Instancia.GetPosicaoAtual(false, false, true) : PosicaoAtual;

                if (PosicaoAtual != null)
                {
                    var enderecos = await GpsToEnderecoAsync(PosicaoAtual);

                    Ret.TrySetResult(enderecos);
                }
                else
                {
                    var endereco = new Endereco()
                    {
                        NomeLocal = "Localização atual",
                        ehSugestaoDeLocalizacaoAtual = true,
                    };

                    Ret.TrySetResult(new List<Endereco>() { endereco });
                }
            });

            return await Ret.Task;
        }

        /// <summary>
        /// Lookup errors go to UtilExcessao and yield an empty list, in which case
        /// PickEnderecoAtual leaves the address as it is.
        /// </summary>
        private async Task<List<Endereco>> GpsToEnderecoAsync(Gps G)
        {
            var ListaRet = new List<Endereco>();

            try
            {
                ListaRet = (await AmbienteForms.Instancia.PesquiseEnderecoAsync(G.Latitude, G.Longitude));
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
            }

            return ListaRet;
        }

        /// <summary>
        /// In edit mode, stored contacts are shown with the customer passed to the search, and the
        /// count is taken from the list read here. In create mode, the returned selection replaces
        /// Contatos; a null result keeps the previous list and count.
        /// </summary>
        private async void PickContato()
        {
            if (clienteEdicao != null)
            {
                var ContatosCliente = ServicoDeCliente.ObtenhaServico().ConsultarTodosContatosCliente(Convert.ToInt32(clienteEdicao.CodigoAbsoluto), clienteEdicao.CodigoInterno);

                await PesquisaItem.Instancia.PesquiseContatos(ContatosClienteToGenerico(ContatosCliente), false, false, false, clienteEdicao);

                QtdContatos = ContatosCliente.Count;
                MostreDadosContato();
            }
            else
            {
                var contatos = await PesquisaItem.Instancia.PesquiseContatos(ContatosClienteToGenerico(Contatos), false, false, true, null);

                if (contatos != null)
                {
                    QtdContatos = contatos.Count;
                    GenericoToContato(contatos);

                    MostreDadosContato();
                }
            }
        }

        /// <summary>
        /// A null popup result changes nothing. Index 1 opens the segment search, and any other
        /// index clears the segment.
        /// </summary>
        private async void PickSegmento()
        {
            var Escolhido = await ShowLimparEscolher(Segmento);

            if (Escolhido != null)
            {
                if (Escolhido.Index == 1)
                {
                    if (await PesquisaItem.Instancia.PesquiseSegmento() is Segmento S)
                        UpdateSegmento(S);
                }
                else
                    UpdateSegmento();
            }
        }

        /// <summary>
        /// Each pick adds another tag; earlier tags stay until removed with GrupoExcluido.
        /// </summary>
        private async void PickGrupoDeCliente()
        {
            if (await PesquisaItem.Instancia.PesquiseGruposDeCliente() is GrupoDeCliente G)
                UpdateGrupoDeCliente(G);
        }

        /// <summary>
        /// With nothing chosen yet there is nothing to clear, so the popup is skipped and an
        /// "Escolher" result with Index 1 is returned directly.
        /// </summary>
        private async Task<ItemPopup> ShowLimparEscolher(object EscolhaAtual)
        {
            if (EscolhaAtual != null)
            {
                var ItemLimpar = new ItemPopup(0, FontAwesome.FATrash, "Limpar");
                var ItemEscolher = new ItemPopup(1, FontAwesome.FACheck, "Escolher");

                return await UtilPopup.ShowAsync(new List<ItemPopup>() { ItemEscolher, ItemLimpar }, "O que você deseja?");
            }

            return new ItemPopup() { Index = 1 };
        }


        /// <summary>
        /// Empty body; this view model ignores reload requests from navigation.
        /// </summary>
        public void Reload(Enumeradores.Reload r, object o)
        {
        }

        #region Telefones Emails Grupos
        /// <summary>
        /// Splits the stored comma-separated phones and posts each one to the main thread as an
        /// editable tag. A null or empty string adds nothing.
        /// </summary>
        private async void StringTelefonesToList(string contatos)
        {
            //Recupera a lista de string de contatos do cliente e ingressa na lista de contatos.
            await Task.Run(() =>
            {
                if (!string.IsNullOrEmpty(contatos))
                {

                    List<string> lContatos = contatos.Split(',').ToList();

                    foreach (var telefone in lContatos)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ListaTelefones.AddSafeAsync(new TagGenerica()
                            {
                                ObjetoGenerico = telefone,
                                Descricao = telefone,
                                HabilitaEdicao = true
                            });
                        });
                    }
                }
            });
        }

        /// <summary>
        /// Strips parentheses, spaces and hyphens, then drops the trailing comma. For example, tags
        /// "(11) 9999-0000" and "3333-4444" give "1199990000,33334444". With no tags the result is
        /// "".
        /// </summary>
        private async Task<string> ListTelefonesToString()
        {
            await Task.CompletedTask;

            string txt_contatos = "";

            //Verifica se a Collection de contatos possui algum item.
            //Caso positivo, recupera este item e ingressa na string para ser adicionada ao banco

            if (ListaTelefones.Count > 0)
            {

                foreach (var contato in ListaTelefones)
                {
                    txt_contatos = txt_contatos + contato.Descricao.Replace("(", "").Replace(")", "").Replace(" ", "").Replace("-", "") + ",";
                }

                return txt_contatos.Remove(txt_contatos.Length - 1);
            }

            return txt_contatos;
        }

        /// <summary>
        /// Whitespace-only input is ignored. The input is cleared on the main thread only after the
        /// tag has been added.
        /// </summary>
        public void InserirTelefone()
        {
            if (!string.IsNullOrWhiteSpace(txtContato))
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ListaTelefones.AddSafeAsync(new TagGenerica()
                    {
                        Descricao = txtContato,
                        HabilitaEdicao = true,
                        ObjetoGenerico = txtContato
                    });

                    txtContato = "";
                });
            }
        }

        /// <summary>
        /// Splits the stored comma-separated emails into editable tags on the main thread; null or
        /// empty adds nothing.
        /// </summary>
        private async void StringEmailsToList(string emails)
        {
            //Recupera a lista de string de emails do cliente e ingressa na lista de emails.
            await Task.Run(() =>
            {
                if (!string.IsNullOrEmpty(emails))
                {
                    List<string> lemails = emails.Split(',').ToList();

                    foreach (var email in lemails)
                    {

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ListaEmails.AddSafeAsync(new TagGenerica()
                            {
                                ObjetoGenerico = email,
                                Descricao = email,
                                HabilitaEdicao = true
                            });
                        });
                    }
                }
            });
        }

        /// <summary>
        /// Emails are joined as typed, without normalisation; the trailing comma is removed, and an
        /// empty list gives "".
        /// </summary>
        private async Task<string> ListEmailsToString()
        {
            await Task.CompletedTask;

            string txt_emails = "";

            //Verifica se a Collection de emails possui algum item.
            //Caso positivo, recupera este item e ingressa na string para ser adicionada ao banco

            if (ListaEmails.Count > 0)
            {

                foreach (var email in ListaEmails)
                {
                    txt_emails = txt_emails + email.Descricao + ",";
                }

                return txt_emails.Remove(txt_emails.Length - 1);
            }

            return txt_emails;
        }

        /// <summary>
        /// Joins the group codes held in ObjetoGenerico. For example, tags with codes 3 and 7 give
        /// "3,7".
        /// </summary>
        private async Task<string> ListGruposToString()
        {
            await Task.CompletedTask;

            string txt_grupos = "";

            if (ListaGruposCliente.Count > 0)
            {
                var list = new List<string>();

                foreach (var grupo in ListaGruposCliente)
                {
                    list.Add(grupo.ObjetoGenerico.ToString());
                }
                txt_grupos = string.Join(",", list);
            }

            return txt_grupos;
        }

        /// <summary>
        /// An empty or badly formed email shows the format alert and leaves the input untouched.
        /// </summary>
        public void InserirEmail()
        {
            if (!string.IsNullOrWhiteSpace(txtEmail) && UtilEmail.ValidaEnderecoEmail(txtEmail))
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ListaEmails.AddSafeAsync(new TagGenerica()
                    {
                        Descricao = txtEmail,
                        HabilitaEdicao = true,
                        ObjetoGenerico = txtEmail
                    });

                    txtEmail = "";
                });
            }
            else
            {
                UtilDisplayAlert.DisplayAlertOk("O email deve conter o seguinte formato (nome@email.com)");
            }
        }

        /// <summary>
        /// The command parameter must be the tag itself; removal is by that instance, and any other
        /// parameter is ignored.
        /// </summary>
        private void ExcluirEmail(object obj)
        {
            var displayObj = (obj as TagGenerica);

            if (displayObj != null)
            {
                ListaEmails.Remove(displayObj);
            }
        }

        private void ExcluirTelefone(object obj)
        {
            var displayObj = (obj as TagGenerica);

            if (displayObj != null)
            {
                ListaTelefones.Remove(displayObj);
            }
        }

        private void ExcluirGrupo(object obj)
        {
            var displayObj = (obj as TagGenerica);

            if (displayObj != null)
            {
                ListaGruposCliente.Remove(displayObj);
            }
        }
        #endregion Telefones Emails Grupos

        #region Contatos

        /// <summary>
        /// Every contact is marked selected and editable, with CodigoApp and Codigo set to 0 while
        /// the real codes are carried over.
        /// </summary>
        private List<ContatoGenerico> ContatosClienteToGenerico(List<ContatoCliente> listaContatos)
        {
            var ret = new List<ContatoGenerico>();

            foreach (var contato in listaContatos)
            {
                ret.Add(new ContatoGenerico()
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
                }
                    );
            }

            return ret;
        }

        /// <summary>
        /// The local string named Contatos shadows the field. For example, 1 gives "1 Contato", 3
        /// gives "3 Contatos", and 0 gives "Selecione".
        /// </summary>
        private void MostreDadosContato()
        {
            if (QtdContatos > 0)
            {
                string Contatos = QtdContatos > 1 ? "Contatos" : "Contato";

                txtContatosCliente = $"{QtdContatos} {Contatos}";
            }
            else
            {
                txtContatosCliente = "Selecione";
            }
        }

        /// <summary>
        /// Replaces the pending list, copying only name, email, phone and role with Sync false. The
        /// customer codes are filled later in SalveNovoCliente.
        /// </summary>
        private void GenericoToContato(List<ContatoGenerico> L)
        {
            Contatos.Clear();

            foreach (var cont in L)
            {
                Contatos.Add(new ContatoCliente()
                {
                    Nome = cont.Nome,
                    Email = cont.Email,
                    Telefone = cont.Fone,
                    Cargo = cont.Cargo,
                    Sync = false,
                });
            }
        }
        #endregion

        #region - CPF CNPJ -
        private static void ShowAlertCPFCNPJDuplicado()
        {
            UtilDisplayAlert.DisplayAlertOk("CPF/CNPJ já cadastrado!");
        }

        /// <summary>
        /// Duplicates are detected by substring match on the exception message, which must carry
        /// exactly the same text as the alert.
        /// </summary>
        private static bool ValidaCPFCNPJDuplicado(Exception e)
        {
            return e.Message.Contains("CPF/CNPJ já cadastrado!");
        }
        #endregion - CPF CNPJ -
    }
}
