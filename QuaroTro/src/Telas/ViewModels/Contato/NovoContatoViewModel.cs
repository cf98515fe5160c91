/*
 * Backs a Xamarin.Forms form that creates or edits a client contact: it loads name, role, phone
 * and email from either a ContatoCliente or a ContatoGenerico, and hands the result back through
 * the NovoContato callback. After construction the caller must set Navegacao and then call
 * PosConstrutor, which picks the Salvar handler. There are three handlers. The budget flow only
 * returns the entered data. The client flow stores the contact, either in a shared static list or
 * through ServicoDeCliente, and also on the server when online. The corporate flow edits the
 * client's own comma-separated phones and emails as tags. Apart from the corporate flow, each save
 * validates with ContatoOk before storing or returning anything.
 */
using CydaTro.Objetos;
using CydaTro.Servicos;
using QuaroTro;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.UtilUx;
using QuaroTro.Util;
using System;
using System.Threading.Tasks;
using System.Linq;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CydaTro;

namespace QuaroTro.Telas.ViewModels.Contato
{
    public class NovoContatoViewModel : BaseViewModel, INavegacaoView
    {
        /// <summary>
        /// Client that owns the contact; its codes go into every stored contact, and in the
        /// corporate flow its Contato and Email strings are rewritten on this same object.
        /// </summary>
        Cliente cliente = new Cliente();
        /// <summary>
        /// Contact being edited in ContatoCliente form; SalveContatoCliente treats null as creating
        /// a new contact and non-null as updating this one.
        /// </summary>
        ContatoCliente ContatoClienteEdit = new ContatoCliente();

        /// <summary>
        /// Callback that receives the saved contact as a ContatoGenerico; it receives null when the
        /// user leaves through the back confirmation without saving.
        /// </summary>
        public Action<ContatoGenerico> NovoContato { get; set; }
        bool EhNovoCliente;
        bool EhOrcamento;

        public NavegacaoViewModel Navegacao { get; set; }
        private string _Titulo;
        /// <summary>
        /// Phone and email tags are filled only for a corporate contact, where the Celular and
        /// Email entries act as input boxes for adding one more tag.
        /// </summary>
        public ObservableCollection<TagGenerica> ListaTelefones { get; set; } = new ObservableCollection<TagGenerica>();
        public ObservableCollection<TagGenerica> ListaEmails { get; set; } = new ObservableCollection<TagGenerica>();
        /// <summary>
        /// Expression-bodied, so each read builds a new Command around the same handler.
        /// </summary>
        public Command EmailExcluido => new Command(ExcluirEmail);
        public Command TelefoneExcluido => new Command(ExcluirTelefone);
        /// <summary>
        /// Generic form of the contact being edited; null means a new contact, and its
        /// EhContatoCorporativo flag switches the screen to the tag-based corporate flow.
        /// </summary>
        ContatoGenerico ContatoToEdit { get; set; }

        public string Titulo
        {
            get { return _Titulo; }
            set { SetProperty(ref _Titulo, value); }
        }

        private string _Nome;
        public string Nome
        {
            get { return _Nome; }
            set { SetProperty(ref _Nome, value); }
        }

        private string _Cargo;
        public string Cargo
        {
            get { return _Cargo; }
            set { SetProperty(ref _Cargo, value); }
        }


        private string _Celular;
        public string Celular
        {
            get { return _Celular; }
            set { SetProperty(ref _Celular, value); }
        }


        private string _Email;
        public string Email
        {
            get { return _Email; }
            set { SetProperty(ref _Email, value); }
        }


        private bool _ShowTags;
        public bool ShowTags
        {
            get { return _ShowTags; }
            set { SetProperty(ref _ShowTags, value); }
        }

        private bool _showDadosNegados;
        public bool ShowDadosNegados
        {
            get { return _showDadosNegados; }
            set { SetProperty(ref _showDadosNegados, value); }
        }

        /// <summary>
        /// PosConstrutor sets this to true for ordinary contacts and to false for a corporate
        /// contact.
        /// </summary>
        private bool _travaCampoCorporativo;
        public bool TravaCampoCorporativo
        {
            get { return _travaCampoCorporativo; }
            set { SetProperty(ref _travaCampoCorporativo, value); }
        }

        /// <summary>
        /// The loader depends on which inputs are given. With no generic contact but a
        /// ContatoCliente, that ContatoCliente fills the form. In every other case the generic
        /// loader runs. With both given, ContatoClienteEdit is replaced by a conversion of the
        /// generic contact. With neither, the form opens empty as a new contact.
        /// </summary>
        public NovoContatoViewModel(Cliente C, ContatoGenerico contatoToEdit, ContatoCliente contatoCliente = null, bool ehNovoCliente = false, bool ehOrcamento = false)
        {
            // Visible by default; the loaders hide it only when an existing contact is opened by a
            // user without permission to see client contacts.
            ShowDadosNegados = true;
            ContatoClienteEdit = contatoCliente;
            ContatoToEdit = contatoToEdit;
            cliente = C;
            EhNovoCliente = ehNovoCliente;
            EhOrcamento = ehOrcamento;
            if (ContatoToEdit == null && contatoCliente != null)
            {
                CarregueDadosEdit(contatoCliente);
                return;
            }
            CarregueDadosEditGenerico(ContatoToEdit);
        }

        /// <summary>
        /// Only called with a non-null contact, so the title is always the edit one here and the
        /// permission check always applies.
        /// </summary>
        private void CarregueDadosEdit(ContatoCliente contatoToEdit)
        {
            try
            {
                Titulo = contatoToEdit == null ? "Novo contato" : "Editar contato";
                Nome = contatoToEdit?.Nome;
                Cargo = contatoToEdit?.Cargo;
                Celular = contatoToEdit?.Telefone;
                Email = contatoToEdit?.Email;

                if (!UtilAmbiente.UserLogado.PodeVerContatosDoCliente)
                {
                    ShowDadosNegados = false;
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        /// <summary>
        /// A null contact means a new contact: the fields are cleared, and the permission check is
        /// skipped so the entry area stays visible.
        /// </summary>
        private void CarregueDadosEditGenerico(ContatoGenerico contatoToEdit)
        {
            try
            {
                Titulo = contatoToEdit == null ? "Novo contato" : "Editar contato";
                Nome = contatoToEdit?.Nome;
                Cargo = contatoToEdit?.Cargo;
                Celular = contatoToEdit?.Fone;
                Email = contatoToEdit?.Email;

                if(contatoToEdit != null)
                {
                    // Gives SalveContatoCliente a non-null ContatoClienteEdit, so saving takes the
                    // update branch and reuses this contact's codes.
                    ContatoClienteEdit = ContatoGenericoToContatoCliente(contatoToEdit);
                }

                if (!UtilAmbiente.UserLogado.PodeVerContatosDoCliente && contatoToEdit != null)
                {
                    ShowDadosNegados = false;
                }
                
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }


        /// <summary>
        /// Copies the four code fields and the text fields, mapping Fone to Telefone; other
        /// ContatoGenerico data such as Selecionado or EhContatoCorporativo is not carried over.
        /// </summary>
        ContatoCliente ContatoGenericoToContatoCliente(ContatoGenerico contatoGenerico)
        {

            ContatoCliente contato = new ContatoCliente() 
            {CodigoAbsoluto=contatoGenerico.CodigoAbsoluto,
            CodigoInterno = contatoGenerico.CodigoInterno,
            CodigoInternoCliente = contatoGenerico.CodigoInternoCliente,
            CodigoCliente = contatoGenerico.CodigoCliente,
            Nome = contatoGenerico.Nome,
            Cargo = contatoGenerico.Cargo,
            Email = contatoGenerico.Email,
            Telefone = contatoGenerico.Fone
            };

            return contato;
        }

        /// <summary>
        /// Dereferences Navegacao, so it must run after the caller has assigned it. A corporate
        /// contact overrides the handler chosen for the budget or client flow.
        /// </summary>
        public void PosConstrutor()
        {
            TravaCampoCorporativo = true;
            Navegacao.TextoSegundoBotao = "Salvar";
            if (!EhOrcamento)
            {
                Navegacao.SegundoBotao = new Command(SalveContatoCliente);
            }
            else
            {
                Navegacao.SegundoBotao = new Command(SalveNovoContatoOrcamento);
            }

            if (ContatoToEdit != null && ContatoToEdit.EhContatoCorporativo)
            {
                TravaCampoCorporativo = false;
                Navegacao.SegundoBotao = new Command(SalveContatoCorporativoCliente);
                // The client's comma-separated phones and emails become editable tags; saving
                // rebuilds both strings from the tag lists.
                StringTelefonesToList(cliente.Contato);
                StringEmailsToList(cliente.Email);
                ShowTags = true;
            }


            // The user leaves only when the dialog returns false. The callback then gets null so
            // the caller knows nothing was saved, and staying keeps the form and its entries.
            Navegacao.AcaoVoltar = async (b) =>
            {
                if (!await UtilDisplayAlert.DisplayAlertYesNo("Algumas informações ainda não foram salvas e serão perdidas. Tem certeza que gostaria de sair da edição?", "Atenção", "Ficar", "Sair"))
                {
                    NovoContato?.Invoke(null);
                    VelneviaNavegacao.Voltar(true);
                }
            };
        }

        /// <summary>
        /// Blanks the button text while saving; each exit through ContatoOk or a caught error puts
        /// "Salvar" back.
        /// </summary>
        private async void SalveContatoCliente()
        {
            Navegacao.TextoSegundoBotao = "";
            await UtilProgressao.InvokeShowAsync(async () =>
            {
                await Task.CompletedTask;

                // For a client not saved yet, contacts live only in
                // ContatosClienteViewModel.ListaContatosClientesStatic, with no service or server
                // call.
                if (EhNovoCliente)
                {
                    if (ContatoClienteEdit == null)
                    {
                        if (!await ContatoOk()) return;
                        // CodigoInterno is the list count before adding, so a list holding 3
                        // contacts gives the new one code 3.
                        ContatoCliente NovoContatoTemporario = new ContatoCliente()
                        {
                            CodigoInterno = ContatosClienteViewModel.ListaContatosClientesStatic.Count,
                            Nome = Nome,
                            Cargo = Cargo,
                            Telefone = Celular,
                            Email = Email
                        };
                        ContatosClienteViewModel.ListaContatosClientesStatic.Add(NovoContatoTemporario);
                        await UtilDisplayAlert.DisplayAlertOk("Contato registrado com sucesso.");
                        // Runs ContatoOk a second time, then passes the data to the callback with
                        // zero codes and navigates back.
                        SalveNovoContatoOrcamento();
                    }
                    else
                    {
                        if (!await ContatoOk()) return;
                        // The edit is stored as remove and re-add with the same CodigoInterno, so
                        // the contact moves to the end of the list; the "reload" message tells
                        // listeners to refresh.
                        ContatosClienteViewModel.ListaContatosClientesStatic.Remove(ContatoClienteEdit);
                        ContatoCliente NovoContatoTemporario = new ContatoCliente()
                        {
                            CodigoInterno = ContatoClienteEdit.CodigoInterno,
                            Nome = Nome,
                            Cargo = Cargo,
                            Telefone = Celular,
                            Email = Email
                        };
                        ContatosClienteViewModel.ListaContatosClientesStatic.Add(NovoContatoTemporario);
                        await UtilDisplayAlert.DisplayAlertOk("Contato editado com sucesso.");
                        MessagingCenter.Send(this, "reload");
                        VelneviaNavegacao.Voltar(true);
                    }
                }
                else
                {
                    try
                    {
                        if (ContatoClienteEdit == null)
                        {
                            if (!await ContatoOk()) return;
                            // Inside this branch the local name hides the NovoContato callback
                            // property; the contact takes the client's absolute and internal
                            // codes.
                            ContatoCliente NovoContato = new ContatoCliente()
                            {
                                CodigoCliente = cliente.CodigoAbsoluto,
                                CodigoInternoCliente = cliente.CodigoInterno,
                                Nome = Nome,
                                Cargo = Cargo,
                                Telefone = Celular,
                                Email = Email
                            };

                            await SalveNovoContato(NovoContato);
                        }
                        else
                        {
                            if (!await ContatoOk()) return;
                            // Nome is kept as typed, since ContatoOk already required it; blank
                            // Cargo, Telefone and Email are stored as empty strings rather than
                            // null.
                            var ContatoEditado = new ContatoCliente()
                            {
                                CodigoAbsoluto = ContatoClienteEdit.CodigoAbsoluto,
                                CodigoCliente = cliente.CodigoAbsoluto,
                                CodigoInternoCliente = cliente.CodigoInterno,
                                CodigoInterno = ContatoClienteEdit.CodigoInterno,
                                Nome = Nome,
                                Cargo = string.IsNullOrWhiteSpace(Cargo) ? "" : Cargo,
                                Telefone = string.IsNullOrWhiteSpace(Celular) ? "" : Celular,
                                Email = string.IsNullOrWhiteSpace(Email) ? "" : Email,
                                Sync = false
                            };
                            // The local record is always updated first. The server edit follows
                            // only when online and when the contact has a server code above zero.
                            // A contact never sent to the server is changed locally only.
                            ServicoDeCliente.ObtenhaServico().AtualizeContatoCliente(ContatoEditado);

                            if (UtilAmbiente.StatusConexaoInternet == Enumeradores.StatusInternet.Conectado && ContatoEditado.CodigoAbsoluto > 0)
                            {
                                ServicoDeCliente.ObtenhaServico().EditeContatoClienteToServer(ContatoEditado.CodigoAbsoluto, Convert.ToInt32(ContatoEditado.CodigoCliente), ContatoEditado.Nome, ContatoEditado.Email, ContatoEditado.Telefone, ContatoEditado.Cargo);
                            }

                            await UtilDisplayAlert.DisplayAlertOk("Contato editado com sucesso.");
                            // Edited from a ContatoCliente alone, the caller still gets the
                            // contact back as a generic one with its codes.
                            ContatoToEdit ??= new ContatoGenerico() { CodigoAbsoluto = ContatoEditado.CodigoAbsoluto, CodigoInterno = ContatoEditado.CodigoInterno, CodigoCliente = ContatoEditado.CodigoCliente, CodigoInternoCliente = ContatoEditado.CodigoInternoCliente };
                            // When the caller passed a ContatoGenerico, that same object is
                            // updated in place before being handed back through the callback.
                            ContatoToEdit.Nome = ContatoEditado.Nome;
                            ContatoToEdit.Cargo = ContatoEditado.Cargo;
                            ContatoToEdit.Email = ContatoEditado.Email;
                            ContatoToEdit.Fone = ContatoEditado.Telefone;
                            NovoContato?.Invoke(ContatoToEdit);
                            VelneviaNavegacao.Voltar(true);
                        }
                    }
                    catch (Exception ex)
                    {
                        UtilEx.MostreExTela(ex);
                        Navegacao.TextoSegundoBotao = "Salvar";
                    }
                }
            });
        }

        /// <summary>
        /// Saves locally first to get CodigoInterno, then sends to the server when online; offline,
        /// or when the server fails to take it, resultRequisicao keeps its default CodigoAbsoluto
        /// and the caller receives that, while the stored contact waits for the sync.
        /// </summary>
        private async Task SalveNovoContato(ContatoCliente contato)
        {
            try
            {
                // The local save happens before the server call, and its returned CodigoInterno is
                // set on the contact, so the server request carries it.
                await Task.Delay(500);
                ContatoCliente resultRequisicao = new ContatoCliente();
                int CodigoInterno = ServicoDeCliente.ObtenhaServico().SalveContatoCliente(contato);
                contato.CodigoInterno = CodigoInterno;

                if (UtilAmbiente.StatusConexaoInternet == Enumeradores.StatusInternet.Conectado)
                {
                    try
                    {
                        resultRequisicao = await ServicoDeCliente.ObtenhaServico().SalveContatoClienteFromAppAsync(contato);
                    }
                    catch (Exception ex)
                    {
                        // Already stored, the contact goes up with the sync; saving it again would
                        // store it twice.
                        UtilExcessao.TrateExcessao(ex, false);
                    }
                }
                await UtilDisplayAlert.DisplayAlertOk("Contato registrado com sucesso.");
                // Reports success even when the server step failed or was skipped, as long as the
                // local save worked.
                SalveNovoContatoOrcamentoRetornoCodigo(resultRequisicao.CodigoAbsoluto);
            }
            catch (Exception)
            {                
                // A failure before the contact is stored, local save included, is reported as a
                // missing-internet alert.
                UtilDisplayAlert.ShowAlertSemInternet();
                Navegacao.TextoSegundoBotao = "Salvar";
            }
        }

        /// <summary>
        /// Used only after a new contact is stored. With ContatoToEdit null, Codigo and
        /// CodigoAbsoluto both take the code passed in. For example, a server reply with
        /// CodigoAbsoluto 57 yields Codigo 57 and CodigoAbsoluto 57, and Selecionado is true. When
        /// ContatoToEdit is present, its own codes, selection, origin and edit permission are kept
        /// instead.
        /// </summary>
        private async void SalveNovoContatoOrcamentoRetornoCodigo(long codigoContato = 0)
        {
            try
            {
                Navegacao.TextoSegundoBotao = "Salvar";
                if (await ContatoOk())
                {
                    NovoContato?.Invoke(new ContatoGenerico()
                    {
                        CodigoApp = ContatoToEdit == null ? 0 : ContatoToEdit.CodigoApp,
                        Codigo = ContatoToEdit == null ? codigoContato : ContatoToEdit.Codigo,
                        CodigoAbsoluto = ContatoToEdit == null ? codigoContato : ContatoToEdit.CodigoAbsoluto,
                        Nome = Nome,
                        Cargo = Cargo,
                        Fone = Celular,
                        Email = Email,
                        Selecionado = ContatoToEdit == null || ContatoToEdit.Selecionado,
                        ObjetoFrom = ContatoToEdit?.ObjetoFrom,
                        PodeAlterar = ContatoToEdit != null && ContatoToEdit.PodeAlterar,
                    });

                    VelneviaNavegacao.Voltar(true);
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
                Navegacao.TextoSegundoBotao = "";
            }
        }

        /// <summary>
        /// Stores nothing itself; it validates and returns the entered data to the caller. A new
        /// contact goes back with all codes 0, Selecionado true and PodeAlterar false. An existing
        /// contact keeps its codes, selection, ObjetoFrom and PodeAlterar.
        /// </summary>
        private async void SalveNovoContatoOrcamento()
        {
            try
            {
                Navegacao.TextoSegundoBotao = "Salvar";
                if (await ContatoOk())
                {
                    NovoContato?.Invoke(new ContatoGenerico()
                    {
                        CodigoApp = ContatoToEdit == null ? 0 : ContatoToEdit.CodigoApp,
                        Codigo = ContatoToEdit == null ? 0 : ContatoToEdit.Codigo,
                        CodigoAbsoluto = ContatoToEdit == null ? 0 : ContatoToEdit.CodigoAbsoluto,
                        Nome = Nome,
                        Cargo = Cargo,
                        Fone = Celular,
                        Email = Email,
                        Selecionado = ContatoToEdit == null || ContatoToEdit.Selecionado,
                        ObjetoFrom = ContatoToEdit?.ObjetoFrom,
                        PodeAlterar = ContatoToEdit != null && ContatoToEdit.PodeAlterar,
                    });

                    VelneviaNavegacao.Voltar(true);
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
                Navegacao.TextoSegundoBotao = "";
            }
        }

        /// <summary>
        /// Does not run ContatoOk. The tag lists are joined back into the client's Email and
        /// Contato strings before the whole client is sent to AtualizeCliente. On success, the
        /// "editContatoCorporativo" message tells listeners to refresh.
        /// </summary>
        private async void SalveContatoCorporativoCliente()
        {
            try
            {
                Navegacao.TextoSegundoBotao = "";

                cliente.Email = ListEmailsToString();
                cliente.Contato = ListTelefonesToString();

                ServicoDeCliente.ObtenhaServico().AtualizeCliente(cliente.CodigoInterno, cliente.CodigoAbsoluto, cliente.Nome,
                    cliente.Endereco, cliente.Contato, cliente.Email, cliente.Latitude, cliente.Longitude, cliente.Complemento,
                    cliente.CodigoSegmento, cliente.CodigosGrupoCliente, cliente.CPFouCnpj, true);

                MessagingCenter.Send(this, "editContatoCorporativo");

                VelneviaNavegacao.Voltar(true);
            }
            catch (Exception)
            {
                await UtilDisplayAlert.DisplayAlertOk("Ocorreu um problema ao editar o contato corporativo do cliente.");
                Navegacao.TextoSegundoBotao = "Salvar";
            }
        }

        /// <summary>
        /// Blocks the save when the name is null or empty, or when the email is present but fails
        /// UtilEmail.ValidaEnderecoEmail. A name made only of spaces passes, because the check is
        /// IsNullOrEmpty. An empty email is allowed.
        /// </summary>
        private async Task<bool> ContatoOk()
        {
            bool ok = true;
            if (string.IsNullOrEmpty(Nome))
            {
                await UtilDisplayAlert.DisplayAlertOk("Informe o nome");
                Navegacao.TextoSegundoBotao = "Salvar";
                return false;
            }


            if (!string.IsNullOrEmpty(Celular))
            {
                // Writes the filtered phone back into the bound property, so the form shows the
                // normalized number and every save path reads it.
                Celular = UtilString.FiltraCaracteresTelefone(Celular);
            }

            if (!string.IsNullOrEmpty(Email) && !UtilEmail.ValidaEnderecoEmail(Email))
            {
                await UtilDisplayAlert.DisplayAlertOk("O email deve conter o seguinte formato (nome@email.com)");
                Navegacao.TextoSegundoBotao = "Salvar";
                return false;
            }

            return ok;
        }


        /// <summary>
        /// Does nothing; a reload request leaves the form as it is.
        /// </summary>
        public void Reload(Enumeradores.Reload r, object o)
        {

        }

        /// <summary>
        /// Fills ListaTelefones from a comma-separated string. The list is built on a worker thread
        /// and each add is posted to the main thread. Pieces are not trimmed: "1199,1188" gives two
        /// tags, and "a, b" gives a second tag with a leading space. Async void means PosConstrutor
        /// does not wait for the tags.
        /// </summary>
        private async void StringTelefonesToList(string contatos)
        {
            await Task.Run(() => 
            {
                if (!string.IsNullOrEmpty(contatos))
                {
                    List<string> listaContatos = contatos.Split(',').ToList();

                    foreach (var telefone in listaContatos)
                    {
                        Device.BeginInvokeOnMainThread(async () => await ListaTelefones.AddSafeAsync(new TagGenerica()
                        {
                            ObjetoGenerico = telefone,
                            Descricao = telefone,
                            HabilitaEdicao = true
                        }));
                    }

                    // Clears the phone entry so it starts empty for typing a new tag; this can run
                    // before the posted adds reach the collection.
                    Celular = "";
                }
            });
        }

        /// <summary>
        /// Joins the tags with commas after removing parentheses, spaces and hyphens from each one.
        /// For example, tags "(11) 9999-0000" and "1234" become "1199990000,1234". The trailing
        /// comma is cut off; an empty list gives "".
        /// </summary>
        private string ListTelefonesToString()
        {
            var contatosString = "";
            if (ListaTelefones.Count > 0)
            {
                foreach (var contato in ListaTelefones)
                {
                    contatosString += $"{contato.Descricao.Replace("(", "").Replace(")", "").Replace(" ", "").Replace("-", "")},";
                }

                return contatosString.Remove((contatosString.Length - 1));
            }

            return contatosString;
        }

        /// <summary>
        /// Only for a corporate contact with a non-blank phone entry. The entered text becomes a
        /// tag without filtering, and the entry is cleared on the main thread after the add.
        /// </summary>
        public void InserirTelefone()
        {
            if(ContatoToEdit!= null && ContatoToEdit.EhContatoCorporativo && !string.IsNullOrWhiteSpace(Celular))
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ListaTelefones.AddSafeAsync(new TagGenerica()
                    {
                        Descricao = Celular,
                        HabilitaEdicao = true,
                        ObjetoGenerico = Celular
                    });
                    Celular = "";
                });
            }
        }

        /// <summary>
        /// Same flow as StringTelefonesToList for emails: split on commas, no trimming, each tag
        /// added on the main thread, and the Email entry cleared so it can take a new address.
        /// </summary>
        private async void StringEmailsToList(string emails)
        {
            await Task.Run(() => 
            {
                if (!string.IsNullOrEmpty(emails))
                {
                    List<string> listaEmails = emails.Split(',').ToList();

                    foreach (var email in listaEmails)
                    {
                        Device.BeginInvokeOnMainThread(async () => await ListaEmails.AddSafeAsync(new TagGenerica()
                        {
                            ObjetoGenerico = email,
                            Descricao = email,
                            HabilitaEdicao = true
                        }));

                    }

                    Email = "";
                }
            });
        }

        private string ListEmailsToString()
        {
            var emailsString = "";
            if (ListaEmails.Count > 0)
            {

                foreach (var email in ListaEmails)
                {
                    emailsString += $"{email.Descricao},";
                }

                return emailsString.Remove((emailsString.Length - 1));
            }

            return emailsString;
        }

        /// <summary>
        /// Like InserirTelefone: the address is added as a tag without running the email format
        /// check used by ContatoOk.
        /// </summary>
        public void InserirEmail()
        {
            if (ContatoToEdit != null && ContatoToEdit.EhContatoCorporativo && !string.IsNullOrWhiteSpace(Email))
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ListaEmails.AddSafeAsync(new TagGenerica()
                    {
                        Descricao = Email,
                        HabilitaEdicao = true,
                        ObjetoGenerico = Email
                    });
                    Email = "";
                });
            }            
        }

        /// <summary>
        /// The command parameter must be a TagGenerica; any other value is ignored, and removal
        /// takes out that tag from ListaEmails.
        /// </summary>
        private void ExcluirEmail(object obj)
        {
            if (obj is TagGenerica item)
            {
                ListaEmails.Remove(item);                
            }

        }

        /// <summary>
        /// Mirrors ExcluirEmail for ListaTelefones; a parameter that is not a TagGenerica leaves
        /// the list unchanged.
        /// </summary>
        private void ExcluirTelefone(object obj)
        {
            if (obj is TagGenerica item)
            {
                ListaTelefones.Remove(item);
            }
        }

    }
}
