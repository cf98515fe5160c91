/*
 * Drives the screen that creates, shows, edits and sends an invoice for a task, exposing bindable
 * properties and commands through SetProperty. The constructor sets the view or edit mode and the
 * title, then starts Inicie. Inicie copies the task's or stored invoice's products, services and
 * additional costs into CustosTemporariosFatura and refreshes every display field. Commands then
 * pick costs, attachments, a payment method and an instalment count, and ListaPagamentos is
 * rebuilt or re-split through ObtenhaValoresParcelas whenever the total or the count changes.
 * Salve checks input with FaturaOk, builds FaturaEdit in GetFaturaToSave and posts it through
 * ServicoDeFatura; Enviar emails an invoice that already exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Essentials;
using System.Collections.ObjectModel;
using QuaroTro.Util;
using FenraVex;
using CydaTro.Servicos;
using CydaTro.Objetos;
using CydaTro.Objetos.Produtos;
using QuaroTro.UtilUx;
using QuaroTro.Telas.ViewModels.Interfaces;
using CydaTro;
using static Enumeradores;

namespace QuaroTro.Telas.ViewModels.Fatura
{
	/// <summary>
	/// Mode is held in two groups of flags. EhVisualizacaoFatura records how the screen was opened.
	/// showEdicao, showNaoEdicao and the showEdicao* flags record what can be edited right now, and
	/// EditarFatura switches between them.
	/// </summary>
	public class NovaFaturaViewModel : BaseViewModel, INavegacaoView
	{
		/// <summary>
		/// Both save callbacks are invoked with null when the user navigates back (see
		/// PosConstrutor).
		/// </summary>
		public Action<HistoricoTarefa> SalvouContextoGestor { get; set; }
		public Action<Tarefa> SalvouContextoUser { get; set; }
		public Action<FaturaObjeto> onNovaFatura { get; set; }

		public NavegacaoViewModel Navegacao { get; set; }
		/// <summary>
		/// Filled in Inicie from the task's own lists, which are assigned here by reference and not
		/// copied.
		/// </summary>
		public CustosTemporariosNovaTarefa CustosTemporariosTarefa { get; set; }
		public CustosTemporariosNovaTarefa CustosFluxoGestorEdit { get; set; }
		/// <summary>
		/// Working set of invoice items and discount that the screen edits and that Salve sends to
		/// the service; its ValorTotalDecimal is the total that instalments are split from.
		/// </summary>
		public CustosTemporariosNovaFatura CustosTemporariosFatura { get; set; }
		/// <summary>
		/// Task the invoice belongs to. It must not be null, because the subject, subtitle and
		/// new-invoice fields all read from it.
		/// </summary>
		Tarefa TaskRetornoOuEdit { get; set; }
		List<AnexoFatura> ListaAnexosFatura { get; set; }
		/// <summary>
		/// Null for a new invoice. GetFaturaToSave creates it on first save, and UpdateFaturaFront
		/// replaces it with a fresh copy from the service.
		/// </summary>
		FaturaObjeto FaturaEdit { get; set; }
		
		/// <summary>
		/// Set by the payment-method picker or looked up from a stored invoice. FaturaOk rejects a
		/// save while it is null, and GetFaturaToSave reads its Id and Descricao.
		/// </summary>
		FormaPagamento FormaPagamentoSelecionada { get; set; }
		/// <summary>
		/// Rebuilt by GetFaturaToSave on every save; it is not kept in step with the picker between
		/// saves.
		/// </summary>
		FormaPagamentoAssociadoFatura FormaPagamentoAssociadaSelecionada { get; set; }
		
		private bool _EhVisualizacaoFatura;
		public bool EhVisualizacaoFatura
		{
			get => _EhVisualizacaoFatura;
			set { SetProperty(ref _EhVisualizacaoFatura, value); }
		}

		private string _QrCodeFatura;
		public string QrCodeFatura
		{
			get => _QrCodeFatura;
			set { SetProperty(ref _QrCodeFatura, value); }
		}

		private string _corStatus;
		public string CorStatus
		{
			get => _corStatus;
			set { SetProperty(ref _corStatus, value); }
		}

		private string _txtStatus;
		public string TxtStatus
		{
			get => _txtStatus;
			set { SetProperty(ref _txtStatus, value); }
		}

		Gps Posicao { get; set; }
		Cliente Cliente { get; set; }

		/// <summary>
		/// Both colours are looked up in the application resources on every read, so the keys must
		/// exist when a display method runs.
		/// </summary>
		Color CorTxtPlaceHolder => (Color)Xamarin.Forms.Application.Current.Resources["CorPadraoEntryPlaceHolder"];
		Color CorTxtDefault => (Color)Xamarin.Forms.Application.Current.Resources["CorPadraoEntryTxt"];

		bool ehContextoGestor => Contexto == ContextoCriacaoTarefa.ByEdicaoGestor || Contexto == ContextoCriacaoTarefa.ByNovaTarefaGestor;

		private string _txtCPFCnpj;
		public string txtCPFCnpj
		{
			get => _txtCPFCnpj;
			set { SetProperty(ref _txtCPFCnpj, value); }
		}

		private bool _habilitaCpfCnpj;
		public bool habilitaCpfCnpj
		{
			get => _habilitaCpfCnpj;
			set { SetProperty(ref _habilitaCpfCnpj, value); }
		}

		#region Construtor

		ContextoCriacaoTarefa Contexto { get; set; }
		long CodigoUserTarefa { get; set; }

		/// <summary>
		/// Creates the screen. ehVisualizacaoFatura set to false switches to edit mode after the
		/// task and invoice are assigned. A
		/// tarefa is required, because ShowDadosTituloSubTitulo and ShowDadosFatura dereference it.
		/// </summary>
		public NovaFaturaViewModel(Tarefa tarefa = null, FaturaObjeto fatura = null, bool ehVisualizacaoFatura = true)
		{
			// Set before anything else, because EditarFatura and ShowDadosTituloSubTitulo both
			// branch on it.
			EhVisualizacaoFatura = ehVisualizacaoFatura;
			showNaoEdicao = true;

			// Both must be assigned before EditarFatura, which can call ShowDadosFatura and read
			// FaturaEdit.
			TaskRetornoOuEdit = tarefa;
			FaturaEdit = fatura;
			// showEdicao starts false, so a single call to this toggle turns on edit mode.
			if (!EhVisualizacaoFatura)
				EditarFatura();
			ShowDadosTituloSubTitulo(fatura);
			// Inicie is not awaited. Its synchronous part runs now, but for an existing invoice
			// the steps after the QR-code await may run only after the constructor has returned.
			Inicie();

		}

		/// <summary>
		/// Builds the working state, then refreshes each bound field. The fields are filled only
		/// after the cost lists exist, because the display and total methods read them.
		/// </summary>
		private async Task Inicie()
		{
			try
			{
				// ListaPagamentos must exist before ShowDadosListaPagamentos clears it, and
				// ShowDadosAnexos reads ListaAnexosFatura's Count.
				ListaPagamentos = new ObservableCollection<Pagamento>();
				ListaAnexosFatura = new List<AnexoFatura>();

				// Empty lists are created only when no cost set was supplied, so the counts
				// checked later are never taken on a null list.
				if (CustosTemporariosTarefa == null)
				{
					CustosTemporariosTarefa = new CustosTemporariosNovaTarefa();
					CustosTemporariosTarefa.ProdutosAssociados = new List<ProdutoAssociadoTarefa>();
					CustosTemporariosTarefa.ServicosAssociados = new List<ServicoAssociadoTarefa>();
					CustosTemporariosTarefa.CustosAdicionaisAssociados = new List<CustoAdicionalAssociadoTarefa>();
				}

				if (CustosTemporariosFatura == null)
				{
					CustosTemporariosFatura = new CustosTemporariosNovaFatura();
					CustosTemporariosFatura.ProdutosAssociados = new List<ProdutoAssociadoFatura>();
					CustosTemporariosFatura.ServicosAssociados = new List<ServicoAssociadoFatura>();
					CustosTemporariosFatura.CustosAdicionaisAssociados = new List<CustoAdicionalAssociadoFatura>();
				}

				FaleDescricao = new Command(PreenchaDescricaoFalando);

				if (TaskRetornoOuEdit != null)
				{
					CustosTemporariosTarefa.ProdutosAssociados = TaskRetornoOuEdit.ProdutosAssociados;
					CustosTemporariosTarefa.ServicosAssociados = TaskRetornoOuEdit.ServicosAssociados;
					CustosTemporariosTarefa.CustosAdicionaisAssociados = TaskRetornoOuEdit.CustosAdicionaisAssociados;

					CustosTemporariosTarefa.TipoDesconto = TaskRetornoOuEdit.TipoDesconto;
					CustosTemporariosTarefa.Desconto = TaskRetornoOuEdit.Desconto;

					// An existing invoice keeps its own stored items and discount, and its QR-code
					// link is built before any field is displayed.
					if (FaturaEdit != null)
					{
						CustosTemporariosFatura.ProdutosAssociados = FaturaEdit.ProdutosAssociados;
						CustosTemporariosFatura.ServicosAssociados = FaturaEdit.ServicosAssociados;
						CustosTemporariosFatura.CustosAdicionaisAssociados = FaturaEdit.CustosAdicionaisAssociados;

						CustosTemporariosFatura.TipoDesconto = FaturaEdit.TipoDesconto;
						CustosTemporariosFatura.Desconto = FaturaEdit.Desconto;
						await GerarQrCodeFatura();
					}
					else
					{
						// A new invoice starts from converted copies of the task's items, so edits
						// on this screen do not touch the task's own lists.
						CustosTemporariosFatura.ProdutosAssociados = ProdutoTarefaToFatura(TaskRetornoOuEdit.ProdutosAssociados);
						CustosTemporariosFatura.ServicosAssociados = ServicoTarefaToFatura(TaskRetornoOuEdit.ServicosAssociados);
						CustosTemporariosFatura.CustosAdicionaisAssociados = CustoAdicionalTarefaToFatura(TaskRetornoOuEdit.CustosAdicionaisAssociados);

						CustosTemporariosFatura.TipoDesconto = TaskRetornoOuEdit.TipoDesconto;
						CustosTemporariosFatura.Desconto = TaskRetornoOuEdit.Desconto;
					}

				}

				// The speech-to-text button is shown only on Android.
				showMicrofone = UtilAmbiente.SistemaOperacional == SO.Android;

				// Order matters. ShowDadosListaPagamentos with no arguments clears the instalments
				// and adds none. ShowDadosFatura then refills them from a stored invoice, and
				// ShowValorTotal runs last on the final list.
				ShowDadosCustos();
				ShowDadosFormaPagamento();
				ShowDadosCondicaoPagamento();
				ShowDadosListaPagamentos();
				ShowDadosFatura(FaturaEdit);
				ShowValorTotal();

				ShowDadosAnexos();

				DadosStatusFatura();
				DescricaoTarefa = TaskRetornoOuEdit?.Orientacao;

			}
			catch (Exception e)
			{
				// Nothing awaits this task, so exceptions are shown on screen here instead of
				// being lost.
				UtilEx.MostreExTela(e);
			}
		}

		/// <summary>
		/// Must be called after Navegacao is assigned, since every line here dereferences it.
		/// </summary>
		public void PosConstrutor()
		{
			Navegacao.AcaoVoltar += (o) =>
			{
				SalvouContextoGestor?.Invoke(null);
				SalvouContextoUser?.Invoke(null);
			};

			// In edit mode the second bar button saves; otherwise it emails the invoice.
			if (showEdicao)
			{
				Navegacao.TextoSegundoBotao = "Salvar";
				Navegacao.SegundoBotao = new Command(Salve);
			}
			else
			{
				Navegacao.TextoSegundoBotao = "Enviar";
				Navegacao.SegundoBotao = new Command(Enviar);
			}
		}

		public void Reload(Reload r, object o)
		{
		}

		/// <summary>
		/// Fills the invoice form from the task and, when given, from a stored invoice. Stored
		/// values override the task-derived subject and CPF/CNPJ.
		/// </summary>
		public void ShowDadosFatura(FaturaObjeto fatura)
		{
			txtAssunto = $"Serviços prestados à #Tarefa {TaskRetornoOuEdit.CodigoTarefa}";

			// When the client has no CPF/CNPJ the field is set to an empty string, and FaturaOk
			// then blocks saving until one is typed.
			if (TaskRetornoOuEdit.ClienteFromTask != null)
				txtCPFCnpj = string.IsNullOrEmpty(TaskRetornoOuEdit.ClienteFromTask.CPFouCnpj) ? string.Empty : TaskRetornoOuEdit.ClienteFromTask.CpfCnpjFormatado;

			if (fatura != null)
			{
				txtAssunto = fatura.Assunto;

				// The method is looked up again by id so that a method removed since the invoice
				// was made can still be shown, marked with " (Removida)".
				FormaPagamentoSelecionada = ServicoDeFatura.Instancia.GetFormaPagamentoFatura(fatura.FormaPagamentoAssociado.FormaPagamentoId);
				ListaAnexosFatura = fatura.AnexosFatura;
				if(FormaPagamentoSelecionada != null)
				{
					txtFormaPagamento = FormaPagamentoSelecionada.Descricao;
					if (FormaPagamentoSelecionada.Removido)
					{
						txtFormaPagamento += " (Removida)";
					}
				}
				
				ShowDadosFormaPagamento();

				txtCondicaoPagamento = fatura.FormaPagamentoAssociado.NumParcelas.ToString();
				ShowDadosCondicaoPagamento();

				// Passing the stored instalments makes ShowDadosListaPagamentos copy them instead
				// of generating new ones.
				ShowDadosListaPagamentos(fatura.FormaPagamentoAssociado.NumParcelas, fatura.FaturaParcelamentos);

				if (!string.IsNullOrEmpty(fatura.CpfCnpjCliente))
					txtCPFCnpj = fatura.CpfCnpjCliente;

				txtObservacao = fatura.Observacao;
				txtAnotacaoInterna = fatura.NotaInterna;
				txtRodaPe = fatura.RodaPe;

				// Checked on every call, including calls from EditarFatura when edit mode is left.
				if (!UtilAmbiente.UserLogado.PodeEditarFatura)
					EhVisualizacaoFatura = false;

			}
		}

		/// <summary>
		/// async void because it is a command handler. The progress wrapper stays open while the
		/// check, build and upload run, and nothing is sent when FaturaOk fails.
		/// </summary>
		private async void Salve()
		{
			await UtilProgressao.InvokeShowAsync(async ()=>
			{
				if(await FaturaOk())
				{
					GetFaturaToSave();
					// Convert.ToInt32 cannot fail here, because FaturaOk has already required
					// txtCondicaoPagamento to parse as an int.
					var retornoWs = await ServicoDeFatura.Instancia.SalveFatura(FaturaEdit, CustosTemporariosFatura.ProdutosAssociados, CustosTemporariosFatura.ServicosAssociados, CustosTemporariosFatura.CustosAdicionaisAssociados, FormaPagamentoAssociadaSelecionada, Convert.ToInt32(txtCondicaoPagamento), ListaPagamentos.ToList(), ListaAnexosFatura, true);
					if (retornoWs.RetornoWs)
					{
						await UtilDisplayAlert.DisplayAlertOk("Fatura salva com sucesso", false);
						VelneviaNavegacao.Voltar(true);
					}
					else
					{
						await UtilDisplayAlert.DisplayAlertOk("Ocorreu um erro ao enviar os dados para o servidor " + retornoWs.MensagemRetornoWs, false);
					}
				}
			});

		}

		/// <summary>
		/// Sends an invoice that has already been saved. FaturaEdit.Id is read without a null
		/// check, so this handler is only bound once an invoice exists (see PosConstrutor).
		/// </summary>
		private async void Enviar()
		{
			await UtilProgressao.InvokeShowAsync(async () =>
			{
				// An empty string means the user declined the prompt, and nothing is sent.
				var emails = await GetEmailsParaEnvio();
				if (!string.IsNullOrEmpty(emails))
				{
					var listEmails = emails.Split(',');
					// The comma-joined string from GetEmailsParaEnvio is split back into a list
					// for the service.
					var retornoWs = await ServicoDeFatura.Instancia.EnviarFatura(FaturaEdit.Id, listEmails.ToList(), 1);
					if (retornoWs)
					{
						await UtilDisplayAlert.DisplayAlertOk("Fatura salva com sucesso", false);
						VelneviaNavegacao.Voltar(true);
					}
					else
					{
						UtilDisplayAlert.ShowAlertSemInternet();
					}
				}
			});
		}

		/// <summary>
		/// Asks whether to email the invoice, then collects recipients starting from an empty list.
		/// Returns them comma-joined, or an empty string when the user answers no.
		/// </summary>
		private async Task<string> GetEmailsParaEnvio()
		{
			var resposta = await UtilDisplayAlert.DisplayAlertYesNo("Deseja enviar esta fatura por e-mail?");
			if (resposta)
			{
				var listaDestinatarios = await UtilEmail.ObtenhaListaDestinatarios(new List<string>());
				return string.Join(",", listaDestinatarios);
			}
			return string.Empty;
		}

		/// <summary>
		/// Copies the form into FaturaEdit and builds the payment-method link that Salve sends with
		/// it. A null FaturaEdit or an empty Id is treated as a new invoice.
		/// </summary>
		private void GetFaturaToSave()
		{
			// A new invoice takes its task ids, client, issuing user and issue time, and has
			// Enviada set to false. new Guid(string) throws if the task's Guid text is not a valid
			// GUID.
			if (FaturaEdit == null || FaturaEdit.Id == Guid.Empty)
			{
				FaturaEdit = new FaturaObjeto
				{
					Assunto = txtAssunto,
					CodigoTarefa = TaskRetornoOuEdit.CodigoTarefa,
					TarefaId = new Guid(TaskRetornoOuEdit.Guid),
					CodigoTarefaInterno = TaskRetornoOuEdit.CodigoInterno,

					NotaInterna = txtAnotacaoInterna,
					Observacao = txtObservacao,
					RodaPe = txtRodaPe,

					ColaboradorCodigo = UtilAmbiente.UserLogado.Codigo,
					DataEmissao = DateTime.Now,
					Enviada = false,

					CodigoCliente = TaskRetornoOuEdit.CodigoCliente,
					Desconto = CustosTemporariosFatura.Desconto,
					TipoDesconto = CustosTemporariosFatura.TipoDesconto,
					ValorTotalFatura = CustosTemporariosFatura.ValorTotalDecimal,
					CpfCnpjCliente = UtilString.FiltraCaracteresCnpjCpf(txtCPFCnpj),
					
				};

				// FormaPagamentoSelecionada is not null here, because FaturaOk checked it before
				// Salve called this method.
				FormaPagamentoAssociadaSelecionada = new FormaPagamentoAssociadoFatura
				{
					Id = new Guid(),
					Descricao = FormaPagamentoSelecionada.Descricao,
					FaturaId = new Guid(),
					FormaPagamentoId = FormaPagamentoSelecionada.Id
				};

			}
			else
			{
				// An existing invoice keeps its ids, codes and issue data, and only the editable
				// fields and the total are overwritten.
				FaturaEdit.Assunto = txtAssunto;
				FaturaEdit.Desconto = CustosTemporariosFatura.Desconto;
				FaturaEdit.TipoDesconto = CustosTemporariosFatura.TipoDesconto;
				FaturaEdit.NotaInterna = txtAnotacaoInterna;
				FaturaEdit.Observacao = txtObservacao;
				FaturaEdit.RodaPe = txtRodaPe;
				FaturaEdit.ValorTotalFatura = CustosTemporariosFatura.ValorTotalDecimal;
				FaturaEdit.CpfCnpjCliente = txtCPFCnpj;

				// Reuses the stored link's Id and CodigoInterno, so the existing payment-method
				// association is targeted instead of a new one.
				FormaPagamentoAssociadaSelecionada = new FormaPagamentoAssociadoFatura
				{
					Id = FaturaEdit.FormaPagamentoAssociado.Id,
					Descricao = FormaPagamentoSelecionada.Descricao,
					FaturaId = FaturaEdit.Id,
					FormaPagamentoId = FormaPagamentoSelecionada.Id,
					CodigoFaturaApp =  FaturaEdit.CodigoInterno,
					CodigoInterno = FaturaEdit.FormaPagamentoAssociado.CodigoInterno
				};
			}
		}
		/// <summary>
		/// Runs the checks in a fixed order; the first failing check shows its alert and returns
		/// false. All checks must pass before anything is built or sent.
		/// </summary>
		private async Task<bool> FaturaOk()
		{
			if (string.IsNullOrEmpty(txtAssunto))
			{
				await UtilDisplayAlert.DisplayAlertOk("Você precisa colocar um assunto para prosseguir", false);
				return false;
			}

			if (string.IsNullOrEmpty(txtCPFCnpj))
			{
				await UtilDisplayAlert.DisplayAlertOk("Você precisa colocar um CPF ou CNPJ válido para prosseguir", false);
				return false;
			}

			// Fails only when all three lists are empty; a single item of any kind is enough.
			if (CustosTemporariosFatura.ProdutosAssociados.Count.Equals(0))
			{
				if (CustosTemporariosFatura.ServicosAssociados.Count.Equals(0))
				{
					if (CustosTemporariosFatura.CustosAdicionaisAssociados.Count.Equals(0))
					{
						await UtilDisplayAlert.DisplayAlertOk("Você não escolheu nenhum produto/serviço/custo adicional", false);
						return false;
					}
				}
			}

			if (CustosTemporariosFatura.ProdutosAssociados.Count > 0)
			{
				foreach (ProdutoAssociadoFatura produto in CustosTemporariosFatura.ProdutosAssociados)
				{
					// Only DescontoTipo 0 is compared against the line total; other discount types
					// pass unchecked. Example: unit 10 × quantity 3 = 30, so a discount of 35 is
					// rejected.
					if (produto.DescontoTipo == 0 && produto.DescontoValor > (Convert.ToDecimal(produto.ValorUnitario) * produto.Quantidade))
					{
						await UtilDisplayAlert.DisplayAlertOk("O desconto que você está dando ao produto " + produto.NomeProduto + " é maior do que o valor total do mesmo, informe outro desconto neste produto.", false);
						return false;
					}
				}
			}

			if (CustosTemporariosFatura.ServicosAssociados.Count > 0)
			{
				foreach (ServicoAssociadoFatura servico in CustosTemporariosFatura.ServicosAssociados)
				{
					if (servico.DescontoTipo == 0 && servico.DescontoValor > (Convert.ToDecimal(servico.ValorUnitario) * servico.Quantidade))
					{
						await UtilDisplayAlert.DisplayAlertOk("O desconto que você está dando ao serviço " + servico.TituloServico + " é maior do que o valor total do mesmo, informe outro desconto neste serviço.", false);
						return false;
					}
				}
			}

			if(FormaPagamentoSelecionada == null)
			{
				await UtilDisplayAlert.DisplayAlertOk("Você não escolheu nenhuma Forma de pagamento", false);
				return false;
			}

			// The placeholder "Selecione" set by ShowDadosCondicaoPagamento does not parse, so an
			// unchosen condition fails here.
			if (!int.TryParse(txtCondicaoPagamento, out int aux))
			{
				await UtilDisplayAlert.DisplayAlertOk("Você não escolheu nenhuma Condição na fatura", false);
				return false;
			}

			// Example: total 100 with instalments 60 and 50 (sum 110) fails; instalments summing
			// to exactly 100 or less pass.
			if (CustosTemporariosFatura.ValorTotalDecimal < ListaPagamentos.Sum(x => x.ValorPagamento))
			{
				await UtilDisplayAlert.DisplayAlertOk("O valor das parcelas somadas é maior que o valor total da parcela", false);
				return false;
			}

			// Checked after the instalment sum, so a zero total with no instalments reaches this
			// alert.
			if (CustosTemporariosFatura.ValorTotalDecimal <= 0)
			{
				await UtilDisplayAlert.DisplayAlertOk("Não é possível faturar valores com o total de R$ 0,00 (zero Reais)", false);
				return false;
			}

			return true;
		}

		/// <summary>
		/// A new invoice has no stored status, so it shows a fixed draft label and colour.
		/// </summary>
		public void DadosStatusFatura()
		{
			if(FaturaEdit != null)
			{
				TxtStatus = FaturaEdit.TxtStatus;
				CorStatus = FaturaEdit.CorStatus;
			}
			else
			{
				TxtStatus = "Rascunho";
				CorStatus = "#7460EE";
			}
		}

		/// <summary>
		/// Reloads the invoice from the service and redraws it. EditarFatura is a toggle, so this
		/// call also flips between view and edit mode.
		/// </summary>
		public void UpdateFaturaFront()
		{
			if (FaturaEdit != null)
			{
				FaturaEdit = ServicoDeFatura.Instancia.GetFatura(FaturaEdit.Id);
				EditarFatura();
				DadosStatusFatura();
			}
		}
		#endregion


		#region Titulo e SubTitulo

		private string _Titulo;
		public string Titulo
		{
			get => _Titulo;
			set { SetProperty(ref _Titulo, value); }
		}

		private string _SubTitulo;
		public string SubTitulo
		{
			get => _SubTitulo;
			set { SetProperty(ref _SubTitulo, value); }
		}

		/// <summary>
		/// With no invoice the screen is in add mode, and only this path enables the CPF/CNPJ
		/// field.
		/// </summary>
		void ShowDadosTituloSubTitulo(FaturaObjeto fatura)
		{
			if (fatura == null)
			{
				Titulo = "Adicionar Fatura";
				SubTitulo = $"Tarefa #{TaskRetornoOuEdit.CodigoTarefa}";
				habilitaCpfCnpj = true;
				return;
			}

			// An existing invoice opened for viewing gets the view title; otherwise it gets the
			// edit title, both subtitled with its public code.
			if (fatura != null && EhVisualizacaoFatura)
			{
				Titulo = "Visualizar Fatura";
				SubTitulo = $"Fatura #{fatura?.CodigoPublico}";
			}
			else
			{
				Titulo = "Editar Fatura";
				SubTitulo = $"Fatura #{fatura?.CodigoPublico}";
			}
		}

		#endregion


		#region Inicialização

		public string DescricaoTarefa
		{
			get => _DescricaoTarefa;
			set { SetProperty(ref _DescricaoTarefa, value); }
		}

		private string _DescricaoTarefa;
		public string txtAssunto
		{
			get => _txtAssunto;
			set { SetProperty(ref _txtAssunto, value); }
		}

		private string _txtAssunto;
		public bool showMicrofone
		{
			get => _showMicrofone;
			set
			{
				SetProperty(ref _showMicrofone, value);
			}
		}
		private bool _showMicrofone;
		public Command FaleDescricao { get; set; }

		/// <summary>
		/// Dictates into the description; an empty result keeps the current text.
		/// </summary>
		private async void PreenchaDescricaoFalando()
		{
			var text = await AmbienteForms.Instancia.FalaToText(5000, "Descrição da fatura", DescricaoTarefa);
			if (!string.IsNullOrEmpty(text))
			{
				DescricaoTarefa = text;
			}
		}
		#endregion


		#region Custos

		/// <summary>
		/// Each read of this and the other command properties creates a new Command instance.
		/// </summary>
		public Command addCustos => new Command(EscolhaCustos);

		public bool showCustos
		{
			get => _showCustos;
			set
			{
				SetProperty(ref _showCustos, value);
			}
		}


		private bool _showCustos;
		public Color corTxtSelCustos
		{
			get => _corTxtSelCustos;
			set
			{
				SetProperty(ref _corTxtSelCustos, value);
			}
		}

		private Color _corTxtSelCustos;

		public string txtSelCustos
		{
			get => _txtSelCustos;
			set
			{
				SetProperty(ref _txtSelCustos, value);
			}
		}

		private string _txtSelCustos;

		/// <summary>
		/// The picker returns a new cost set, or null when cancelled. If a numeric condition is
		/// already chosen, the instalments are re-split over the new total; the cost label is
		/// refreshed in both cases.
		/// </summary>
		private async void EscolhaCustos()
		{
			var custosTemporarios = await UtilTarefa.Instancia.AdicionarCustosFatura(CustosTemporariosFatura);
			if (custosTemporarios != null)
			{
				CustosTemporariosFatura = custosTemporarios;
				if (int.TryParse(txtCondicaoPagamento, out int condicaoPagamento))
				{
					ShowDadosCondicoesAlteradas(condicaoPagamento);
				}
			}
			ShowDadosCustos();
		}

		/// <summary>
		/// Shows the placeholder when there are no costs or all three lists are empty; otherwise
		/// shows the formatted total.
		/// </summary>
		private void ShowDadosCustos()
		{
			if (CustosTemporariosFatura == null || CustosTemporariosFatura.ProdutosAssociados.Count == 0 && CustosTemporariosFatura.ServicosAssociados.Count == 0 && CustosTemporariosFatura.CustosAdicionaisAssociados.Count == 0)
			{
				corTxtSelCustos = CorTxtPlaceHolder;
				txtSelCustos = "Selecione";
			}
			else
			{
				corTxtSelCustos = CorTxtDefault;
				txtSelCustos = CalculaTotalCustos();
			}
		}

		/// <summary>
		/// Converts each additional cost into a ProdutoCustoAdicional so the product service can
		/// total it together with products, services and the invoice discount.
		/// </summary>
		public string CalculaTotalCustos()
		{
			if (CustosTemporariosFatura != null)
			{
				var listaCustosComTotalCusto = new List<ProdutoCustoAdicional>();
				foreach (var custo in CustosTemporariosFatura.CustosAdicionaisAssociados)
				{
					listaCustosComTotalCusto.Add(new ProdutoCustoAdicional()
					{
						Codigo = custo.Codigo,
						CodigoApp = custo.CodigoCustoApp,
						CodigoUsuarioResponsavel = custo.UsuarioResponsavelCodigo,
						Valor = custo.ValorUnitario,
						Quantidade = custo.Quantidade
					});
				}

				string total;

				// Users without price permission see "R$ --" instead of the amount.
				if (!UtilAmbiente.UserLogado.PodeVisualizarPrecosProdutosServicos)
					total = "R$ --";
				else
					total = ServicoDeProduto.Instancia.GetTotalCustosFaturaFormatado(CustosTemporariosFatura.ProdutosAssociados, CustosTemporariosFatura.ServicosAssociados, listaCustosComTotalCusto, CustosTemporariosFatura.DescontoToDouble, CustosTemporariosFatura.TipoDesconto);

				return total;
			}
			else
			{
				return "Selecione";
			}
		}

		/// <summary>
		/// Same conversion as CalculaTotalCustos, but returns the raw total from the invoice
		/// service and ignores the price-view permission. Returns 0.00 when no cost set exists.
		/// </summary>
		public double CalculaTotalCustosDecimal()
		{
			if (CustosTemporariosFatura != null)
			{
				var listaCustosComTotalCusto = new List<ProdutoCustoAdicional>();
				foreach (var custo in CustosTemporariosFatura.CustosAdicionaisAssociados)
				{
					listaCustosComTotalCusto.Add(new ProdutoCustoAdicional()
					{
						Codigo = custo.Codigo,
						CodigoApp = custo.CodigoCustoApp,
						CodigoUsuarioResponsavel = custo.UsuarioResponsavelCodigo,
						Valor = custo.ValorUnitario,
						Quantidade = custo.Quantidade
					});
				}

				var total = ServicoDeFatura.Instancia.GetTotalCustosFatura(CustosTemporariosFatura.ProdutosAssociados, CustosTemporariosFatura.ServicosAssociados, listaCustosComTotalCusto, CustosTemporariosFatura.DescontoToDouble, CustosTemporariosFatura.TipoDesconto);

				return total;
			}
			else
			{
				return 0.00;
			}
		}

		#endregion

		#region Anexos

		public Command addAnexos => new Command(EscolhaAnexos);

		public Color corTxtSelAnexos
		{
			get => _corTxtSelAnexos;
			set
			{
				SetProperty(ref _corTxtSelAnexos, value);
			}
		}
		private Color _corTxtSelAnexos;

		public string txtSelAnexos
		{
			get => _txtSelAnexos;
			set
			{
				SetProperty(ref _txtSelAnexos, value);
			}
		}
		private string _txtSelAnexos;

		/// <summary>
		/// The picker receives the current attachments and returns the list that replaces them.
		/// </summary>
		private async void EscolhaAnexos()
		{
			ListaAnexosFatura = await UtilProduto.Instancia.GetAnexosParaFatura(ListaAnexosFatura);
			ShowDadosAnexos();
		}

		/// <summary>
		/// Example: two attachments show "2 Anexo(s)"; none shows the placeholder.
		/// </summary>
		private void ShowDadosAnexos()
		{
			if (ListaAnexosFatura.Count > 0)
			{
				corTxtSelAnexos = CorTxtDefault;
				txtSelAnexos = $"{ListaAnexosFatura.Count} Anexo(s)";
			}
			else
			{
				corTxtSelAnexos = CorTxtPlaceHolder;
				txtSelAnexos = "Selecione";
			}
		}
		#endregion


		#region Forma Pagamento

		public Command addFormaPagamento => new Command(AddFormaPagamento);

		public string txtFormaPagamento
		{
			get => _txtFormaPagamento;
			set
			{
				SetProperty(ref _txtFormaPagamento, value);
			}
		}
		private string _txtFormaPagamento;

		public Color corTxtFormaPagamento
		{
			get => _corTxtFormaPagamento;
			set
			{
				SetProperty(ref _corTxtFormaPagamento, value);
			}
		}
		private Color _corTxtFormaPagamento;


		/// <summary>
		/// A payment method can be chosen only after at least one item is on the invoice.
		/// </summary>
		private async void AddFormaPagamento()
		{
			try
			{
				if (CustosTemporariosFatura != null && CustosTemporariosFatura.QuantidadeItens > 0)
				{
					var listaFormaPagamento = ServicoDeFatura.Instancia.GetFormasPagamento();
					var formaPagamenteItem = await ShowOpcaoFormaPagamento(listaFormaPagamento);
					if (formaPagamenteItem != null)
					{
						FormaPagamentoSelecionada = formaPagamenteItem;
						txtFormaPagamento = formaPagamenteItem.Descricao;

						// Changing the method discards the chosen condition and all instalments,
						// because the allowed instalment count depends on the method.
						if (ListaPagamentos != null)
						{
							txtCondicaoPagamento = string.Empty;
							ListaPagamentos.Clear();
							ShowDadosCondicaoPagamento();
						}
						ShowDadosFormaPagamento();
					}

				}
				else
				{
					await UtilDisplayAlert.DisplayAlertOk("Por favor selecione primeiro um valor para continuar", false);
				}
			}
			catch (Exception e)
			{
				UtilEx.MostreExTela(e);
			}

		}

		/// <summary>
		/// An empty value is replaced by the placeholder text in placeholder colour.
		/// </summary>
		private void ShowDadosFormaPagamento()
		{
			if (!string.IsNullOrEmpty(txtFormaPagamento))
			{
				corTxtFormaPagamento = CorTxtDefault;
			}
			else
			{
				corTxtFormaPagamento = CorTxtPlaceHolder;
				txtFormaPagamento = "Selecione";
			}
		}
		private async Task<FormaPagamento> ShowOpcaoFormaPagamento(List<FormaPagamento> listaFormaPagamento)
		{
			return await PesquisaItem.Instancia.PesquiseFormasPagamento(false);
		}

		#endregion

		#region Forma Condicao

		public Command addCondicaoPagamento => new Command(AddCondicaoPagamento);

		public string txtCondicaoPagamento
		{
			get => _txtCondicaoPagamento;
			set
			{
				SetProperty(ref _txtCondicaoPagamento, value);
			}
		}
		private string _txtCondicaoPagamento;

		public Color cortxtCondicaoPagamento
		{
			get => _cortxtCondicaoPagamento;
			set
			{
				SetProperty(ref _cortxtCondicaoPagamento, value);
			}
		}
		private Color _cortxtCondicaoPagamento;

		/// <summary>
		/// Offers 1 up to the method's NumeroMaxParcela instalments.
		/// </summary>
		private async void AddCondicaoPagamento()
		{
			try
			{
				if (FormaPagamentoSelecionada != null)
				{
					var qtd = new List<string>();

					// Example: NumeroMaxParcela 3 gives the options "1", "2", "3"; a maximum of 0
					// gives an empty list.
					for (int i = 1; i <= FormaPagamentoSelecionada.NumeroMaxParcela; i++)
					{
						qtd.Add(i.ToString());
					}

					var condicao = await ShowOpcaoCondicaoPagamento(qtd);
					if (condicao != null)
					{
						txtCondicaoPagamento = condicao.Titulo;
						ShowDadosCondicaoPagamento();
						// An empty list is generated from scratch; an existing one is resized and
						// re-split so that instalments already edited are kept.
						if (ListaPagamentos.Count == 0)
							ShowDadosListaPagamentos(Convert.ToInt32(condicao.Titulo));
						else
							ShowDadosCondicoesAlteradas(Convert.ToInt32(condicao.Titulo));
					}

				}
				else
				{
					await UtilDisplayAlert.DisplayAlertOk("Por favor selecione primeiro uma forma de pagamento", false);
				}
			}
			catch (Exception e)
			{
				UtilEx.MostreExTela(e);
			}

		}

		/// <summary>
		/// Like ShowDadosFormaPagamento, an empty condition becomes the placeholder "Selecione".
		/// </summary>
		private void ShowDadosCondicaoPagamento()
		{
			if (!string.IsNullOrEmpty(txtCondicaoPagamento))
			{
				cortxtCondicaoPagamento = CorTxtDefault;
			}
			else
			{
				cortxtCondicaoPagamento = CorTxtPlaceHolder;
				txtCondicaoPagamento = "Selecione";
			}
		}
		/// <summary>
		/// Each option's title is the instalment count as text, which AddCondicaoPagamento later
		/// converts to an int. Indexes start at 0.
		/// </summary>
		private async Task<ItemPopup> ShowOpcaoCondicaoPagamento(List<string> listaFormaPagamento)
		{
			var itemMenu = new List<ItemPopup>();
			int index = 0;
			foreach (var condicao in listaFormaPagamento)
			{
				itemMenu.Add(new ItemPopup(index, "", condicao, "", IndicadorCellView.Nenhum, null));
				index++;
			}
			return await UtilPopup.ShowAsync(itemMenu, "Seleciona a condição de pagamento");
		}

		#endregion

		#region  Lista Pagamento
		public ObservableCollection<Pagamento> ListaPagamentos
		{
			get => _ListaPagamentos;
			set { SetProperty(ref _ListaPagamentos, value); }
		}
		private ObservableCollection<Pagamento> _ListaPagamentos;

		public string txtValorTotal
		{
			get => _txtValorTotal;
			set { SetProperty(ref _txtValorTotal, value); }
		}
		private string _txtValorTotal;

		/// <summary>
		/// Rebuilds ListaPagamentos, either by copying stored instalments or by generating
		/// qtdParcelas instalments from the current cost total. It runs synchronously to the end,
		/// because its only await is on an already completed task.
		/// </summary>
		public async void ShowDadosListaPagamentos(int qtdParcelas = 0, List<Pagamento> listaPagamentos = null)
		{
			await Task.CompletedTask;

			ListaPagamentos.Clear();

			// Stored instalments are copied one by one, each set to belong to FaturaEdit and to
			// carry the given count; FaturaEdit must therefore not be null on this path.
			if (listaPagamentos != null)
			{
				foreach (var parcela in listaPagamentos)
				{
					ListaPagamentos.Add(new Pagamento()
					{
						CodigoInterno = parcela.CodigoInterno,
						Id = parcela.Id,
						Acrescimo = parcela.Acrescimo,
						Desconto = parcela.Desconto,
						NumeroParcela = parcela.NumeroParcela,
						QuantidadeParcela = qtdParcelas,
						DataVencimento = parcela.DataVencimento,
						ObservacaoPagamento = parcela.ObservacaoPagamento,
						StatusPagamento = parcela.StatusPagamento,
						FaturaFormaPagamentoId = parcela.FaturaFormaPagamentoId,
						ValorPagamento = parcela.ValorPagamento,
						DataRecebimento = parcela.DataRecebimento,
						Recebido = parcela.Recebido,
						ValorPagamentoRecebido = parcela.ValorPagamentoRecebido,
						FaturaId = FaturaEdit.Id
					});
				}
			}
			else
			{
				decimal totalFatura = Convert.ToDecimal(CalculaTotalCustosDecimal());
				// With no stored list and a count of 0, the list stays empty.
				if (qtdParcelas > 0)
				{
					var valoresParcela = ObtenhaValoresParcelas(totalFatura, qtdParcelas);

					// Instalment i is due 30 × i days from now, and the last one takes the
					// rounding remainder. Example: 100 in 3 gives 33.33, 33.33, 33.34.
					for (int i = 1; i <= qtdParcelas; i++)
					{
						decimal valorParcela = valoresParcela.Item1;
						if (i == qtdParcelas)
							valorParcela = valoresParcela.Item2;

					ListaPagamentos.Add(new Pagamento()
					{
						NumeroParcela = i,
						QuantidadeParcela = qtdParcelas,
						DataVencimento = DateTime.Now.AddDays(30 * i),
						ObservacaoPagamento = string.Empty,
						StatusPagamento = 0,
						FaturaFormaPagamentoId = FormaPagamentoSelecionada.Id,
						ValorPagamento = valorParcela
					});
					}

				}
			}

			// The collection is replaced instead of sorted in place, so SetProperty notifies the
			// view of the new order.
			ListaPagamentos = new ObservableCollection<Pagamento>(ListaPagamentos.OrderBy(x => x.NumeroParcela));

			ShowValorTotal();
		}

		/// <summary>
		/// Resizes the instalment list to qtdParcelas. Kept entries are changed in place and get
		/// new values; missing entries are appended.
		/// </summary>
		public async void ShowDadosCondicoesAlteradas(int qtdParcelas)
		{
			await Task.CompletedTask;

			int condicaoPagamento = qtdParcelas;
			List<Pagamento> listaAux = new List<Pagamento>();

			if (condicaoPagamento > 0)
			{
				// Splits CustosTemporariosFatura.ValorTotalDecimal, which may differ from the
				// CalculaTotalCustosDecimal total used when the list is first built.
				var valoresParcela = ObtenhaValoresParcelas(CustosTemporariosFatura.ValorTotalDecimal, condicaoPagamento);
				int qtd = ListaPagamentos.Count;
				foreach (var item in ListaPagamentos)
				{
					// Entries numbered above the new count are dropped. Example: going from 4
					// instalments to 2 of a total of 100 keeps numbers 1 and 2, at 50 each.
					if (item.NumeroParcela <= qtdParcelas)
					{
						item.QuantidadeParcela = qtdParcelas;
						if (item.NumeroParcela == condicaoPagamento)
							item.ValorPagamento = valoresParcela.Item2;
						else
							item.ValorPagamento = valoresParcela.Item1;

						listaAux.Add(item);
					}
				}
				// Reassigned before the append loop, so its Count is the number of kept entries.
				ListaPagamentos = new ObservableCollection<Pagamento>(listaAux);

				// Each new instalment is due 30 days after ListaPagamentos[i - 1]. Example: 2 kept
				// of 100, resized to 4, appends numbers 3 and 4 at 25 each.
				for (int i = ListaPagamentos.Count; i < qtdParcelas; i++)
				{
					decimal valorParcela = valoresParcela.Item1;
					if (i + 1 == qtdParcelas)
						valorParcela = valoresParcela.Item2;

					ListaPagamentos.Add(new Pagamento()
					{
						NumeroParcela = i + 1,
						QuantidadeParcela = qtdParcelas,
						DataVencimento = ListaPagamentos[i - 1].DataVencimento.AddDays(30),
						ObservacaoPagamento = string.Empty,
						StatusPagamento = 0,
						ValorPagamento = valorParcela
					});
				}

				ListaPagamentos = new ObservableCollection<Pagamento>(ListaPagamentos.OrderBy(x => x.NumeroParcela));

				ShowValorTotal();
			}
		}
		/// <summary>
		/// Opens the receipt popup for instalment number id, in edit mode or when the user may
		/// record receipts. After a change, the remaining total is spread over the later
		/// instalments.
		/// </summary>
		public async void ShowPopupRecebimento(int id)
		{
			if (showEdicao || UtilAmbiente.UserLogado.PodeReceberPagamentoFatura)
			{
				var pagamento = await UtilPopup.ShowPopupRecebimentoFatura(ListaPagamentos.Where(x => x.NumeroParcela == id).FirstOrDefault(), showEdicao);
				if (pagamento != null)
				{
					// Everything up to and including the edited instalment counts as already
					// allocated.
					var listaAnterior = ListaPagamentos.Where(y => y.NumeroParcela < pagamento.NumeroParcela).ToList();
					decimal valorRecebidoAnterior = 0;
					decimal valorTotalRestanteAtual = 0;
					int numParcelasRestantes = pagamento.QuantidadeParcela - pagamento.NumeroParcela;

					if (listaAnterior != null && listaAnterior.Any())
						valorRecebidoAnterior = listaAnterior.Select(x => x.ValorPagamento).Sum();

					// Example: total 300 in 3 × 100, and instalment 1 is changed to 120. Allocated
					// is 120, 180 remains, and instalments 2 and 3 become 90 each.
					valorRecebidoAnterior += pagamento.ValorPagamento;
					valorTotalRestanteAtual = CustosTemporariosFatura.ValorTotalDecimal - valorRecebidoAnterior;

					if (numParcelasRestantes > 0)
					{
						var valoresParcelasRestantes = ObtenhaValoresParcelas(valorTotalRestanteAtual, numParcelasRestantes);

						// Replaces the list entry with the object returned by the popup. When the
						// edited instalment is the last one, no entry is replaced; only the
						// reorder and total refresh run.
						ListaPagamentos.Remove(ListaPagamentos.Where(x => x.NumeroParcela == pagamento.NumeroParcela).Single());
						ListaPagamentos.Add(pagamento);

						for (int i = pagamento.NumeroParcela + 1; i <= pagamento.QuantidadeParcela; i++)
						{
							var receb = ListaPagamentos.Where(x => x.NumeroParcela == i).FirstOrDefault();
							if (receb != null)
							{
								// The last instalment takes the rounding remainder.
								if (i == pagamento.QuantidadeParcela)
									receb.ValorPagamento = valoresParcelasRestantes.Item2;
								else
									receb.ValorPagamento = valoresParcelasRestantes.Item1;

								ListaPagamentos.Remove(ListaPagamentos.Where(x => x.NumeroParcela == receb.NumeroParcela).Single());
								ListaPagamentos.Add(receb);
							}
						}

					}

					// The remove-and-add steps leave the order mixed, so the list is re-sorted by
					// number.
					ListaPagamentos = new ObservableCollection<Pagamento>(ListaPagamentos.OrderBy(x => x.NumeroParcela));


					ShowValorTotal();

					if (FaturaEdit != null)
					{
						// Reloads the invoice from the service when the stored instalment's value
						// equals the value returned by the popup. An instalment number missing
						// from the stored invoice skips the reload.
						if (FaturaEdit.FaturaParcelamentos.Where(x => x.NumeroParcela == pagamento.NumeroParcela).FirstOrDefault()?.ValorPagamento == pagamento.ValorPagamento)
						{
							UpdateFaturaFront();
						}
					}
				}


			}
		}

		/// <summary>
		/// Splits totalRestante into proximas instalments. Returns (regular value, value of the
		/// last one), where the last absorbs the rounding remainder.
		/// </summary>
		public Tuple<decimal, decimal> ObtenhaValoresParcelas(decimal totalRestante, int proximas)
		{
			var valoresSaida = new Tuple<decimal, decimal>(0, 0);

			// A zero total or a zero count returns (0, 0).
			if (totalRestante == 0 || proximas == 0)
				return valoresSaida;

			var divisao = totalRestante / proximas;
			// Rounded to two decimals by formatting and parsing back. Example: 100 / 3 = 33.333…
			// gives 33.33; the last instalment is 100 − 2 × 33.33 = 33.34.
			var valorFormatado = decimal.Parse(divisao.ToString("0.00"));

			decimal valorParcela = valorFormatado;
			decimal valorRestante = (proximas - 1) * valorParcela;
			decimal valorRestanteTela = totalRestante - valorRestante;

			// Negative results are clamped to 0.
			valorParcela = valorParcela > 0 ? valorParcela : 0;
			valorRestanteTela = valorRestanteTela > 0 ? valorRestanteTela : 0;

			// A single instalment gets the whole rounded value in both parts, for example (50, 50)
			// for 50.
			if (proximas == 1)
				valorRestanteTela = valorParcela;

			valoresSaida = new Tuple<decimal, decimal>(valorParcela, valorRestanteTela);

			return valoresSaida;
		}

		/// <summary>
		/// Shows the amount still open, summing only instalments not marked Recebido. Example: 50
		/// received plus 50 open shows R$ 50,00.
		/// </summary>
		private void ShowValorTotal()
		{
			if (ListaPagamentos != null && ListaPagamentos.Count > 0)
			{
				decimal valorTotal = 0;

				foreach (var item in ListaPagamentos)
				{
					if (!item.Recebido)
					{
						valorTotal += item.ValorPagamento;
					}
				}

				txtValorTotal = UtilString.DecimalToMoneyBr(valorTotal);
			}
			else
			{
				txtValorTotal = "R$ 0,00";
			}

		}
		#endregion


		#region Editar

		public string txtObservacao
		{
			get => _txtObservacao;
			set { SetProperty(ref _txtObservacao, value); }
		}
		private string _txtObservacao;

		public string txtAnotacaoInterna
		{
			get => _txtAnotacaoInterna;
			set { SetProperty(ref _txtAnotacaoInterna, value); }
		}
		private string _txtAnotacaoInterna;

		public string txtRodaPe
		{
			get => _txtRodaPe;
			set { SetProperty(ref _txtRodaPe, value); }
		}
		private string _txtRodaPe;

		/// <summary>
		/// Bound to the button that toggles between view and edit mode.
		/// </summary>
		public Command editaFatura => new Command(EditarFatura);

		public bool showEdicao
		{
			get => _showEdicao;
			set
			{
				SetProperty(ref _showEdicao, value);
			}
		}
		private bool _showEdicao;

		public bool showNaoEdicao
		{
			get => _showNaoEdicao;
			set
			{
				SetProperty(ref _showNaoEdicao, value);
			}
		}
		private bool _showNaoEdicao;

		public bool showEdicaoAssunto
		{
			get => _showEdicaoAssunto;
			set
			{
				SetProperty(ref _showEdicaoAssunto, value);
			}
		}
		private bool _showEdicaoAssunto;


		public bool showEdicaoValores
		{
			get => _showEdicaoValores;
			set
			{
				SetProperty(ref _showEdicaoValores, value);
			}
		}
		private bool _showEdicaoValores;


		public bool showEdicaoFormaPagamento
		{
			get => _showEdicaoFormaPagamento;
			set
			{
				SetProperty(ref _showEdicaoFormaPagamento, value);
			}
		}
		private bool _showEdicaoFormaPagamento;


		public bool showEdicaoCondicao
		{
			get => _showEdicaoCondicao;
			set
			{
				SetProperty(ref _showEdicaoCondicao, value);
			}
		}
		private bool _showEdicaoCondicao;


		public bool showEdicaoAnexo
		{
			get => _showEdicaoAnexo;
			set
			{
				SetProperty(ref _showEdicaoAnexo, value);
			}
		}
		private bool _showEdicaoAnexo;

		public bool showEdicaoObservacao
		{
			get => _showEdicaoObservacao;
			set
			{
				SetProperty(ref _showEdicaoObservacao, value);
			}
		}
		private bool _showEdicaoObservacao;

		public bool showEdicaoNotaInterna
		{
			get => _showEdicaoNotaInterna;
			set
			{
				SetProperty(ref _showEdicaoNotaInterna, value);
			}
		}
		private bool _showEdicaoNotaInterna;

		public bool showEdicaoRodape
		{
			get => _showEdicaoRodape;
			set
			{
				SetProperty(ref _showEdicaoRodape, value);
			}
		}
		private bool _showEdicaoRodape;


		//Metodos
		public void EditarFatura()
		{
			// Toggles the mode; showNaoEdicao always holds the opposite of showEdicao.
			showEdicao = !showEdicao;
			showNaoEdicao = !showEdicao;

			// Leaving edit mode locks every field and redraws the stored invoice, dropping any
			// form values that were not saved.
			if (showEdicao == false)
			{
				if (FaturaEdit != null)
				{
					BloquearEdicaoFatura();
					ShowDadosFatura(FaturaEdit);
				}
				Titulo = "Visualizar Fatura";
			}
			else
			{
				DesbloquearEdicaoFatura();
				Titulo = "Editar Fatura";
			}

			// For a screen opened in view mode, the bar buttons are set up again so the second
			// button matches the new mode.
			if (EhVisualizacaoFatura)
				PosConstrutor();

			// In edit mode, an invoice with any received instalment keeps only its text fields
			// editable.
			if (FaturaEdit != null && showEdicao)
			{
				DesbloquearEdicaoFatura();
				if (FaturaEdit.FaturaParcelamentos.Any(x => x.Recebido))
				{
					BloquearEdicaoFaturaRecebida();
				}
			}
		}

		/// <summary>
		/// Makes every section editable.
		/// </summary>
		public void DesbloquearEdicaoFatura()
		{
			showEdicaoAssunto = true;
			showEdicaoAnexo = true;
			showEdicaoObservacao = true;
			showEdicaoNotaInterna = true;
			showEdicaoCondicao = true;
			showEdicaoFormaPagamento = true;
			showEdicaoRodape = true;
			showEdicaoValores = true;
		}

		/// <summary>
		/// Subject, attachments, observation and internal note stay editable; condition, payment
		/// method, footer and values are locked.
		/// </summary>
		public void BloquearEdicaoFaturaRecebida()
		{
			showEdicaoAssunto = true;
			showEdicaoAnexo = true;
			showEdicaoObservacao = true;
			showEdicaoNotaInterna = true;
			showEdicaoCondicao = false;
			showEdicaoFormaPagamento = false;
			showEdicaoRodape = false;
			showEdicaoValores = false;
		}

		
		/// <summary>
		/// Locks every section for read-only display.
		/// </summary>
		public void BloquearEdicaoFatura()
		{
			showEdicaoAssunto = false;
			showEdicaoAnexo = false;
			showEdicaoObservacao = false;
			showEdicaoNotaInterna = false;
			showEdicaoCondicao = false;
			showEdicaoFormaPagamento = false;
			showEdicaoRodape = false;
			showEdicaoValores = false;
		}

		#endregion

		#region Gerar QRCode

		/// <summary>
		/// Builds the public link shown as a QR code from the invoice id and the "AdesaoId" claim
		/// of the reloaded authentication; it does nothing without an invoice.
		/// </summary>
		public async Task GerarQrCodeFatura()
		{
			if (FaturaEdit != null)
			{
				var id = await GetAdesaoId();
				QrCodeFatura = UtilTarefa.Instancia.ObtenhaLinkQrcodeFatura(FaturaEdit.Id, id);
			}
		}

		public Command copiarLinkFatura => new Command(CopiarLinkFatura);

		public Command compartilharLinkFatura => new Command(CompartilharLinkFatura);

		/// <summary>
		/// Copies the link built by GerarQrCodeFatura, so that method must already have run.
		/// </summary>
		public async void CopiarLinkFatura()
		{
			if (FaturaEdit != null)
			{
				await Clipboard.SetTextAsync(QrCodeFatura);
				await UtilDisplayAlert.DisplayAlertOk("Link copiado", false);
			}
		}

		public void CompartilharLinkFatura()
		{
			if (FaturaEdit != null)
			{
				CompartilheFatura();
			}
		}

		private async void CompartilheFatura()
		{

			await UtilPick.Instancia.Share("Acesse aqui a fatura da empresa referente a " + FaturaEdit.Assunto + ": ", QrCodeFatura);
		}

		/// <summary>
		/// Reloads authentication and reads its "AdesaoId" claim.
		/// </summary>
		private async Task<string> GetAdesaoId()
		{
			return AmbienteForms.ObterClaim(await UtilAmbiente.RecarregarAutenticacaoAsync(), "AdesaoId");
		}
		#endregion

		#region Configurador Custos

		/// <summary>
		/// Copies each task product into a new invoice product field by field, so later edits to
		/// the invoice do not change the task. The input list must not be null.
		/// </summary>
		public List<ProdutoAssociadoFatura> ProdutoTarefaToFatura(List<ProdutoAssociadoTarefa> listaProdutosTarefa)
		{
			var listaProdutosFatura = new List<ProdutoAssociadoFatura>();

			foreach (var item in listaProdutosTarefa)
			{
				listaProdutosFatura.Add(new ProdutoAssociadoFatura()
				{
					CodigoProdutoApp = item.CodigoProdutoApp,
					CodigoTarefa = item.CodigoTarefa,
					CodigoTarefaApp = item.CodigoTarefaApp,
					DescontoTipo = item.DescontoTipo,
					DescontoValor = item.DescontoValor,
					DescricaoProduto = item.DescricaoProduto,
					ProdutoId = item.ProdutoId,
					NomeProduto = item.NomeProduto,
					Quantidade = item.Quantidade,
					TarefaId = item.TarefaId,
					UsuarioResponsavel = item.UsuarioResponsavel,
					UsuarioResponsavelCodigo = item.UsuarioResponsavelCodigo,
					ValorUnitario = item.ValorUnitario,
					Codigo = item.Codigo
				});
			}
			return listaProdutosFatura;
		}

		/// <summary>
		/// Same copy for services; the input list must not be null.
		/// </summary>
		public List<ServicoAssociadoFatura> ServicoTarefaToFatura(List<ServicoAssociadoTarefa> listaServicosTarefa)
		{
			var listaProdutosFatura = new List<ServicoAssociadoFatura>();

			foreach (var item in listaServicosTarefa)
			{
				listaProdutosFatura.Add(new ServicoAssociadoFatura()
				{
					CodigoServicoApp = item.CodigoServicoApp,
					CodigoTarefa = item.CodigoTarefa,
					CodigoTarefaApp = item.CodigoTarefaApp,
					DescontoTipo = item.DescontoTipo,
					DescontoValor = item.DescontoValor,
					TituloServico = item.TituloServico,
					ServicoId = item.ServicoId,
					Quantidade = item.Quantidade,
					TarefaId = item.TarefaId,
					UsuarioResponsavel = item.UsuarioResponsavel,
					UsuarioResponsavelCodigo = item.UsuarioResponsavelCodigo,
					ValorUnitario = item.ValorUnitario
				});
			}
			return listaProdutosFatura;
		}

		/// <summary>
		/// Same copy for additional costs; the input list must not be null.
		/// </summary>
		public List<CustoAdicionalAssociadoFatura> CustoAdicionalTarefaToFatura(List<CustoAdicionalAssociadoTarefa> listaCustosTarefa)
		{
			var listaProdutosFatura = new List<CustoAdicionalAssociadoFatura>();

			foreach (var item in listaCustosTarefa)
			{
				listaProdutosFatura.Add(new CustoAdicionalAssociadoFatura()
				{
					CodigoCustoApp = item.CodigoCustoApp,
					CodigoTarefa = item.CodigoTarefa,
					CodigoAppTarefa = item.CodigoAppTarefa,
					DescricaoCusto = item.DescricaoCusto,
					Codigo = item.Codigo,
					Quantidade = item.Quantidade,
					TarefaId = item.TarefaId,
					CustoAdicionalId = item.CustoAdicionalId,
					UsuarioResponsavel = item.UsuarioResponsavel,
					UsuarioResponsavelCodigo = item.UsuarioResponsavelCodigo,
					ValorUnitario = item.ValorUnitario
				});
			}
			return listaProdutosFatura;
		}
		#endregion
	}
}
