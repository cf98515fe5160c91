/*
 * Builds and maintains checklist (questionnaire) data for tasks. Most methods pass straight to a
 * MapeadorDeChecklist for local storage. The main logic builds per-task summaries.
 * GetFullResumoChk loads three things in parallel: suggested checklists, answers grouped by item
 * ID, and the task's equipment. It then works out a pending flag for each group, adds empty
 * placeholder summaries for suggested checklists with no answers, stores the pending count on the
 * task and sorts newest first. The ObtenhaResumoChecklist overloads filter those summaries by
 * equipment and checklist code. Calls to the server go to the REST client when
 * UtilAmbiente.ehOnPremise is set and to the SOAP client otherwise. Each ObtenhaServico call
 * returns a new instance, so instances share no state of their own.
 */
namespace CydaTro.Servicos {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading.Tasks;
	using CydaTro.WebServiceSoap;
	using CydaTro.WebserviceRest;
	using CydaTro.Mapeadores;
	using CydaTro.Objetos;
	using CydaTro.Objetos.Equipamentos;
	using CydaTro.Utilidades;
	using FenraVex.Utilidades;

	/// <summary>
	/// Holds no state except its own lazily created mapper; several methods build further instances
	/// through ObtenhaServico instead of reusing this one.
	/// </summary>
	public class ServicoDeChecklist {
		#region "  Atributos  "
		/// <summary>
		/// Stays null until Mapeador is first read.
		/// </summary>
		private MapeadorDeChecklist _mapeador;
		#endregion

		#region "  Propriedades  "
		/// <summary>
		/// Creates the mapper on first access and reuses it for the life of this instance.
		/// </summary>
		private MapeadorDeChecklist Mapeador {
			get {
				if (this._mapeador == null) {
					this._mapeador = new MapeadorDeChecklist();
				}
				return this._mapeador;
			}
		}
		#endregion

		/// <summary>
		/// Returns a fresh instance on every call, each with its own mapper created on demand.
		/// </summary>
		public static ServicoDeChecklist ObtenhaServico() {
			return new ServicoDeChecklist();
		}
		public void SalvePerguntas(List<Pergunta> P, List<ItemResposta> ItensResposta) {
			this.Mapeador.SalvePerguntas(P, ItensResposta);
		}
		public void SalveItensPergunta(long codigoPergunta, List<ItemResposta> itensResposta) {
			this.Mapeador.SalveItensPergunta(codigoPergunta, itensResposta);
		}
		public void SalveCheckList(Checklist checklist, List<PerguntaDoChecklist> PerguntasRelacionadas, List<Pergunta> Perguntas, List<ItemResposta> ItemsResposta) {
			this.Mapeador.SalveCheckList(checklist, PerguntasRelacionadas, Perguntas, ItemsResposta);
		}
		public void SalveCheckList(List<Checklist> C, Dictionary<long, List<PerguntaDoChecklist>> PerguntasRelacionadas) {
			this.Mapeador.SalveCheckList(C, PerguntasRelacionadas);
		}
		public void ResetFlagControles() {
			this.Mapeador.ResetFlagControles();
		}
		/// <summary>
		/// A checklist counts as mandatory when the task's visit type lists it among its
		/// obligations (ChaveNumero equal to the code) or when any of its questions is marked
		/// Obrigatorio. A TipoDaVisita of zero or less skips the obligation lookup, so only the
		/// question flags decide.
		/// </summary>
		private Boolean CheckListEhObrigatorio(Tarefa Task, long CodigoChk) {
			Boolean Obrigatorio = false;
			Boolean TemPerguntaObrigatoria = false;
			if (Task.TipoDaVisita > 0) {
				Obrigatorio = ServicoDeTarefa.ObtenhaServico().ObtenhaObrigacoesChecklistTarefa(Task.TipoDaVisita).Any(x => CodigoChk == x.ChaveNumero);
			}
			TemPerguntaObrigatoria = ObtenhaServico().ObtenhaPerguntasCheckList(CodigoChk).Any(x => x.Obrigatorio);
			return (Obrigatorio || TemPerguntaObrigatoria);
		}

		/// <summary>
		/// Filters the full summaries to one checklist code. When an equipment is given, each kept
		/// summary must also carry a non-null Equipamento whose Codigo is not zero.
		/// </summary>
		public async Task<List<ResumoChk>> ObtenhaResumoChecklist(Tarefa Task, long CodigoChecklist, EquipamentoFull equipamento, Boolean validaData) {
			UtilNewRelic.RecordBreadCrumb("ObtenhaResumoChecklist");
			List<ResumoChk> retornoListaChecklist = new List<ResumoChk>();
			List<ResumoChk> rts = await this.ObtenhaResumoChecklist(Task, equipamento);
			foreach (ResumoChk resumoChk in rts) {
				// With validaData false every summary passes the date test; with it true the last
				// answer date must pass UtilData.DataEhValida.
				bool condicoesAtendidas = validaData ? UtilData.DataEhValida(resumoChk.DataUltimaResposta) : true;

				if (equipamento == null) {
					if ((resumoChk.Checklist.Codigo == CodigoChecklist) && condicoesAtendidas) {
						retornoListaChecklist.Add(resumoChk);
					}
				} else {
					if (resumoChk.Checklist.Codigo == CodigoChecklist && condicoesAtendidas && resumoChk.Equipamento != null && resumoChk.Equipamento.Codigo != 0) {
						retornoListaChecklist.Add(resumoChk);
					}
				}
			}
			return retornoListaChecklist;
		}

		/// <summary>
		/// With no equipment, returns every summary whose checklist was found. With an equipment,
		/// keeps summaries answered for that equipment or for which
		/// EquipamentoEstaHabilitadoPraQuestionario is true. Enabled but unanswered ones are
		/// replaced by an empty placeholder whose pending flag is the checklist's mandatory status.
		/// Errors are reported through UtilExcessao and rethrown.
		/// </summary>
		public async Task<List<ResumoChk>> ObtenhaResumoChecklist(Tarefa Task, EquipamentoFull equipamento = null, List<ResumoChk> FullResumo = null) {
			try {

				FullResumo = await GetFullResumoChk(Task);
				if (equipamento != null) {
					var retorno = new List<ResumoChk>();
					foreach (var resumo in FullResumo) {
						// Codes of zero or less are ignored, so an answer with no equipment never
						// matches an equipment whose code is also unset.
						var respondidoParaOEquipamentoDoQual = resumo.Respostas.Any(x => (x.CodigoEquipamentoApp > 0 && x.CodigoEquipamentoApp == equipamento.Equipamento.CodigoApp) || (x.CodigoEquipamento > 0 && x.CodigoEquipamento == equipamento.Equipamento.Codigo));
						var habilitadoParaOEquipamento = resumo.EquipamentoEstaHabilitadoPraQuestionario();

						var add = respondidoParaOEquipamentoDoQual || habilitadoParaOEquipamento;

						if (add) {
							if (!respondidoParaOEquipamentoDoQual) {
								bool obrigatorio = CheckListEhObrigatorio(Task, resumo.Checklist.Codigo);
								// Placeholder: null item ID, DateTime.MinValue as last answer
								// date, empty answer and question lists.
								retorno.Add(new ResumoChk(Task.CodigoInterno, null, obrigatorio, DateTime.MinValue, new List<Resposta>(), new List<Pergunta>(), resumo.Checklist, new Equipamento()));
							}
							else {
								retorno.Add(resumo);
							}
						}
					}
					// Drops summaries whose checklist could not be loaded locally.
					retorno = retorno.Where(x => x.Checklist != null).ToList();
					return retorno;
				}
				FullResumo = FullResumo.Where(x => x.Checklist != null).ToList();
				return FullResumo;

			} catch (Exception ex) {
				UtilExcessao.TrateExcessao(ex);
				throw;
			}
		}

		/// <summary>
		/// Produces one summary per answer group (item ID), then one placeholder per suggested
		/// checklist that has no group yet. As a side effect it writes the number of distinct
		/// checklists with a pending group to the task.
		/// </summary>
		public async Task<List<ResumoChk>> GetFullResumoChk(Tarefa tarefa) {
			List<ResumoChk> Retorno = new List<ResumoChk>();

			// The three lookups do not depend on each other, so they run on the thread pool at the
			// same time.
			Task<List<long>> ChkSugestaoTask = Task.Run(() => ObtenhaChecklistsSugestao(tarefa));
			Task<Dictionary<String, List<Resposta>>> RespAgrpTask = Task.Run(() => ObtenhaRespostasAgrupadasByIDItem(tarefa));
			Task<List<Equipamento>> EquipamentosDaTarefaTask = Task.Run(() => ServicoDeEquipamento.Instancia.GetEquipamentosDaTarefa(tarefa.CodigoInterno, tarefa.CodigoTarefa, string.Empty));

			// Once WhenAll completes, the awaits below only read the finished results.
			await Task.WhenAll(ChkSugestaoTask, RespAgrpTask, EquipamentosDaTarefaTask);

			List<long> ChkSugestao = await ChkSugestaoTask;
			Dictionary<String, List<Resposta>> RespAgrp = await RespAgrpTask;
			List<Equipamento> EquipamentosDaTarefa = await EquipamentosDaTarefaTask;

			var servicoChecklist = ObtenhaServico();
			// Distinct checklist codes across all answers, so each checklist is loaded once.
			var todosChecklistsUtilizados = RespAgrp.Values.SelectMany(lista => lista).Select(resposta => resposta.CodigoCheckList).Distinct().ToList();

			var checklists = new List<Checklist>();
			foreach (var chkId in todosChecklistsUtilizados) {
				var checklist = servicoChecklist.ObtenhaChecklist(chkId);
				if (checklist != null) {
					checklists.Add(checklist);
				}
			}


			// Holds the questions of the most recently loaded checklist only. It is reloaded
			// whenever the current group's checklist is not in it. For example, groups of
			// checklists A, A, B, A in that order load A, then B, then A again.
			List<Pergunta> List = new List<Pergunta>();
			List<Int64> ChecklistsComPendenciasTarefa = new List<Int64>();
			foreach (string IDItem in RespAgrp.Keys) {
				List<Resposta> Lista = RespAgrp[IDItem];
				// Every answer in a group shares the key as its Id, so this is the group's first
				// answer; groups are never empty.
				Resposta PrimeiraResposta = Lista.Find(x => x.Id == IDItem);
				long CodigoChk = PrimeiraResposta.CodigoCheckList;
				if (!List.Any(c => c.CodigoCheckList == CodigoChk)) {
					List = servicoChecklist.ObtenhaPerguntasCheckList(CodigoChk);
				}
				// ChecklistTemPendencia may remove answers from Lista when periodicity filtering
				// applies. The date below and the summary then see the filtered list. The
				// questions are passed as a new list, so the cached List is not changed.
				var ExistePendencia = this.ChecklistTemPendencia(tarefa, CodigoChk, Lista, List.Where(c => c.CodigoCheckList == CodigoChk).ToList());
				var DataUltimaResposta = this.ObtenhaDataUltimaResposta(Lista);
				Equipamento equipamentoEncontrado = null;
				// Looks the equipment up among the task's equipment by app code or server code. If
				// that fails, it fetches the equipment by app code; if both fail, the summary gets
				// null.
				if (PrimeiraResposta.CodigoEquipamentoApp > 0 || PrimeiraResposta.CodigoEquipamento > 0) {
					var equip = EquipamentosDaTarefa.Find(e => e.CodigoApp == PrimeiraResposta.CodigoEquipamentoApp || e.Codigo == PrimeiraResposta.CodigoEquipamento);
					if (equip == null) {
						equip = ServicoDeEquipamento.Instancia.GetEquipamento(PrimeiraResposta.CodigoEquipamentoApp);
					}
					equipamentoEncontrado = equip ?? equipamentoEncontrado;
				}
				// Adds each checklist code at most once. For example, two pending groups of
				// checklist 5 and one pending group of checklist 7 give a count of 2.
				if (!ChecklistsComPendenciasTarefa.Contains(CodigoChk) & ExistePendencia) {
					ChecklistsComPendenciasTarefa.Add(CodigoChk);

				}
				Retorno.Add(new ResumoChk(tarefa.CodigoInterno, IDItem, ExistePendencia, DataUltimaResposta, Lista, List.Where(c => c.CodigoCheckList == CodigoChk).ToList(), checklists.Find(C => C.Codigo == CodigoChk), equipamentoEncontrado));
			}

			// Suggested checklists already covered by an answered group are skipped. Each
			// remaining one gets a placeholder whose pending flag is its mandatory status.
			foreach (long Chk in ChkSugestao) {

				if (!Retorno.Exists(x => x.Checklist?.Codigo == Chk)) {
					var obrigatorio = this.CheckListEhObrigatorio(tarefa, Chk);
					var chk = ObtenhaChecklist(Chk);
					Retorno.Add(new ResumoChk(tarefa.CodigoInterno, null, obrigatorio, DateTime.MinValue, new List<Resposta>(), new List<Pergunta>(), chk, new Equipamento()));
				}
			}
			ServicoDeTarefa.ObtenhaServico().AtualizeQntdPendenciaQuestionarioTarefa(tarefa.CodigoTarefa, ChecklistsComPendenciasTarefa.Count);
			// Sorts by last answer date, newest first. Placeholders dated DateTime.MinValue end up
			// last.
			Retorno.Sort((x, y) => DateTime.Compare(y.DataUltimaResposta, x.DataUltimaResposta));
			return Retorno;
		}

		public void AtualizeRespostaExcluida(Resposta resposta) {
			Mapeador.AtualizeRespostaExcluida(resposta);
		}

		/// <summary>
		/// Returns the latest Data. An empty list makes FirstOrDefault return null; the resulting
		/// exception is swallowed and DateTime.MinValue is returned.
		/// </summary>
		private DateTime ObtenhaDataUltimaResposta(List<Resposta> Respostas) {
			try {
				return Respostas.OrderByDescending(r => r.Data).FirstOrDefault().Data;
			} catch { }
			return DateTime.MinValue;
		}
		/// <summary>
		/// For a mandatory checklist, pending means any mandatory question is unanswered or the
		/// required equipment is missing. For any other checklist, only the equipment rule applies.
		/// When the task has a periodicity classification, both lists passed in are trimmed in
		/// place first: questions whose Periodicidade is not enabled are removed, along with
		/// answers to those questions.
		/// </summary>
		private Boolean ChecklistTemPendencia(Tarefa Task, long CodigoChecklist, List<Resposta> Respostas, List<Pergunta> Perguntas) {
			Boolean ChkEhObrigatorio = this.CheckListEhObrigatorio(Task, CodigoChecklist);
			if (ChkEhObrigatorio) {
				if (Task.ClassificacaoPeriodicidade != UtilClassificacaoPeriodicidadeTarefa.SemPeriodicidade) {
					List<Enumeradores.EnumPeriodicidade> periodicidadesHabilitadas = UtilClassificacaoPeriodicidadeTarefa.ObtenhaPeriodicidades(Task.ClassificacaoPeriodicidade);

					Perguntas.RemoveAll(p => !periodicidadesHabilitadas.Contains((Enumeradores.EnumPeriodicidade)p.Periodicidade));
					IEnumerable<long> codigosPerguntas = Perguntas.Select(p => p.Codigo);
					Respostas.RemoveAll(r => !codigosPerguntas.Contains(r.CodigoPergunta));
				}

				if (PerguntasObrigatoriasEstaoRespondidas(Perguntas, Respostas) == false) {
					return true;
				}
				return this.ChecklistTemPendenciaDeEquipamento(CodigoChecklist, Respostas);
			} else {
				return ChecklistTemPendenciaDeEquipamento(CodigoChecklist, Respostas);
			}
		}
		/// <summary>
		/// Pending only when the checklist exists locally, has EquipamentoObrigatorio set, and no
		/// answer carries a positive equipment code. An unknown checklist code returns false.
		/// </summary>
		private Boolean ChecklistTemPendenciaDeEquipamento(long CodigoChecklist, List<Resposta> Respostas) {
			Checklist Chk = ObtenhaServico().ObtenhaChecklist(CodigoChecklist);
			if (Chk != null) {
				Boolean EquipamentoInformado = Respostas.Any(x => x.CodigoEquipamentoApp > 0 || x.CodigoEquipamento > 0);
				if (!EquipamentoInformado && Chk.EquipamentoObrigatorio) {
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// True at the first question whose answer has non-blank DescricaoResposta. For
		/// TipoResposta 11 or 12, a non-blank PathFoto also counts, and an answer with neither is
		/// skipped. Only the first answer per question is examined.
		/// </summary>
		private static Boolean RespondeuPeloMenosUmaPergunta(List<Pergunta> Perguntas, List<Resposta> Respostas) {
			foreach (Pergunta P in Perguntas) {
				Resposta R = Respostas.FirstOrDefault(x => x.CodigoPergunta == P.Codigo);
				if (R != null) {
					if (P.TipoResposta == 12 || P.TipoResposta == 11) {
						if (string.IsNullOrWhiteSpace(R.DescricaoResposta) && string.IsNullOrWhiteSpace(R.PathFoto)) {
							continue;
						} else {
							return true;
						}
					}
					if (string.IsNullOrWhiteSpace(R.DescricaoResposta) == false) {
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Non-mandatory questions are ignored, so an empty question list or one with no mandatory
		/// questions returns true. Each mandatory question needs an answer with non-blank
		/// DescricaoResposta. For TipoResposta 11 or 12, a non-blank PathFoto is enough instead.
		/// </summary>
		private static Boolean PerguntasObrigatoriasEstaoRespondidas(List<Pergunta> Perguntas, List<Resposta> Respostas) {
			foreach (Pergunta P in Perguntas) {
				if (P.Obrigatorio) {
					Resposta R = Respostas.Find(x => x.CodigoPergunta == P.Codigo);
					if (R == null) {
						return false;
					} else {
						if (P.TipoResposta == 12 || P.TipoResposta == 11) {
							if (string.IsNullOrWhiteSpace(R.DescricaoResposta) && string.IsNullOrWhiteSpace(R.PathFoto)) {
								return false;
							} else {
								continue;
							}
						}
						if (string.IsNullOrWhiteSpace(R.DescricaoResposta)) {
							return false;
						}
					}
				}
			}
			return true;
		}
		/// <summary>
		/// Groups the task's answers by Id. Each later answer in a group has its equipment codes
		/// overwritten with those of the group's first answer, so the whole group reports one
		/// equipment. This changes the Resposta objects themselves.
		/// </summary>
		private Dictionary<String, List<Resposta>> ObtenhaRespostasAgrupadasByIDItem(Tarefa Task) {
			Dictionary<String, List<Resposta>> Retorno = new Dictionary<String, List<Resposta>>();
			foreach (Resposta R in this.ObtenhaRespostasExluidasNaoExcluidas(Task.CodigoInterno)) {
				if (!Retorno.ContainsKey(R.Id)) {
					Retorno.Add(R.Id, new List<Resposta>());
					Retorno[R.Id].Add(R);
				} else {
					Resposta Primeira = Retorno[R.Id].First();
					R.CodigoEquipamento = Primeira.CodigoEquipamento;
					R.CodigoEquipamentoApp = Primeira.CodigoEquipamentoApp;
					Retorno[R.Id].Add(R);
				}
			}
			return Retorno;
		}
		/// <summary>
		/// Outside on-premise, downloads the checklist through SOAP and returns its success flag;
		/// on-premise it returns true without downloading.
		/// </summary>
		public async Task<Boolean> GetChecklistFromServerAsync(Int64 Codigo) {
			if (!UtilAmbiente.ehOnPremise) {
				var carregouComSucesso = await WebServiceSoap.WebServiceChecklist.CarregueChecklistByCodigoAsync(Codigo);
				return carregouComSucesso;
			}
			return true;
		}
		public async Task<Boolean> GetChecklistByTarefaFromServerAsync(long codigoTarefa) {
			if (!UtilAmbiente.ehOnPremise) {
				bool carregouComSucesso = await WebServiceSoap.WebServiceTarefa.CarregueChecklistByTarefaAsync(codigoTarefa);
				return carregouComSucesso;
			}
			return true;
		}
		/// <summary>
		/// Uses the SOAP client whatever the environment.
		/// </summary>
		public async Task<bool> GetItensPerguntaQuestionario(long codigoPergunta) {
			var carregouComSucesso = await WebServiceSoap.WebServiceChecklist.CarregueItensPerguntaQuestionarioAsync(codigoPergunta);
			return carregouComSucesso;
		}
		/// <summary>
		/// Lists suggested checklists not yet stored locally: the task's default checklist (when
		/// suggestion is on), then the visit type's obligations, without duplicates.
		/// ObtenhaChecklistsSugestao applies the same rules to the ones already stored.
		/// </summary>
		public List<Int64> ObtenhaChecklistsSugestaoParaDownload(Tarefa Task) {
			List<Int64> Retorno = new List<Int64>();
			if (Task.CodigoCheckList > 0 && Task.SugereQuestionarioPadrao && ObtenhaServico().ObtenhaChecklist(Task.CodigoCheckList) == null) {
				Retorno.Add(Task.CodigoCheckList);
			}
			if (Task.TipoDaVisita > 0) {
				foreach (ObgTipoTarefa OTT in ServicoDeTarefa.ObtenhaServico().ObtenhaObrigacoesChecklistTarefa(Task.TipoDaVisita)) {
					if (ObtenhaServico().ObtenhaChecklist(OTT.ChaveNumero) == null) {
						if (!Retorno.Contains(OTT.ChaveNumero)) {
							Retorno.Add(OTT.ChaveNumero);
						}
					}
				}
			}
			return Retorno;
		}
		/// <summary>
		/// Same selection as ObtenhaChecklistsSugestaoParaDownload, but keeps only checklists
		/// present locally, so every code returned can be loaded.
		/// </summary>
		private List<Int64> ObtenhaChecklistsSugestao(Tarefa Task) {
			List<Int64> Retorno = new List<Int64>();
			if (Task.CodigoCheckList > 0 && Task.SugereQuestionarioPadrao && ObtenhaServico().ObtenhaChecklist(Task.CodigoCheckList) != null) {
				Retorno.Add(Task.CodigoCheckList);
			}
			if (Task.TipoDaVisita > 0) {
				foreach (ObgTipoTarefa OTT in ServicoDeTarefa.ObtenhaServico().ObtenhaObrigacoesChecklistTarefa(Task.TipoDaVisita)) {
					if (ObtenhaServico().ObtenhaChecklist(OTT.ChaveNumero) != null) {
						if (!Retorno.Contains(OTT.ChaveNumero)) {
							Retorno.Add(OTT.ChaveNumero);
						}
					}
				}
			}
			return Retorno;
		}
		public List<Pergunta> ObtenhaPerguntasCheckList(Int64 CodigoChk) {
			return this.Mapeador.ObtenhaPerguntasCheckList(CodigoChk);
		}
		public void AtualizeUrlFoto(Resposta resposta, string url) {
			this.Mapeador.AtualizeUrlFoto(resposta, url);
		}
		public void AtualizeUrlPerguntaTipoAssinatura(Resposta resposta) {
			Mapeador.AtualizeUrlPerguntaTipoAssinatura(resposta);
		}
		public Pergunta ObtenhaPergunta(Int64 CodigoPergunta) {
			return this.Mapeador.ObtenhaPergunta(CodigoPergunta);
		}
		public ItemResposta ObtenhaItemResposta(Int32 CodigoItem) {
			return this.Mapeador.ObtenhaItemResposta(CodigoItem);
		}
		public List<Tarefa> ObtenhaTarefaByResposta(long CodigoResposta) {
			return this.Mapeador.ObtenhaTarefaByResposta(CodigoResposta);
		}
		public List<Resposta> ObtenhaResposta(int CodigoTarefaInterno) {
			return Mapeador.ObtenhaResposta(CodigoTarefaInterno);
		}
		public List<Resposta> ObtenhaRespostasExluidasNaoExcluidas(int CodigoTarefaInterno) {
			return Mapeador.ObtenhaRespostasExluidasNaoExcluidas(CodigoTarefaInterno);
		}
		public List<Resposta> ObtenhaResposta(Int32 CodigoTarefaInterno, Int64 CodigoPergunta) {
			return Mapeador.ObtenhaResposta(CodigoTarefaInterno, CodigoPergunta);
		}
		public Resposta ObtenhaResposta(Int32 CodigoTarefaInterno, Int64 CodigoPergunta, string IDItem) {
			return Mapeador.ObtenhaResposta(CodigoTarefaInterno, CodigoPergunta, IDItem);
		}
		public Resposta ObtenhaRespostaUnica(int codigoTarefaInterno, long codigoPergunta, string resposta) {
			return Mapeador.ObtenhaRespostaUnica(codigoTarefaInterno, codigoPergunta, resposta);
		}
		public List<Resposta> ObtenhaFotosDaPergunta(int codigoTarefaInterno, long codigoCheckList, long codigoPergunta, string idItem) {
			return Mapeador.ObtenhaFotosDaPergunta(codigoTarefaInterno, codigoCheckList, codigoPergunta, idItem);
		}
		public Resposta ObtenhaFotoDaPergunta(int codigoTarefaInterno, long codigoCheckList, long codigoPergunta, string idItem, string descricaoResposta) {
			return Mapeador.ObtenhaFotoDaPergunta(codigoTarefaInterno, codigoCheckList, codigoPergunta, idItem, descricaoResposta);
		}
		public Resposta ObtenhaFotoDaPerguntaPath(int codigoTarefaInterno, long codigoCheckList, long codigoPergunta, string idItem, string pathFoto) {
			return Mapeador.ObtenhaFotoDaPerguntaPath(codigoTarefaInterno, codigoCheckList, codigoPergunta, idItem, pathFoto);
		}
		public Boolean ResetSyncRespostasQuestionario(Int32 codigoTarefaInterno, long codigoQuestionario, string idItem, List<Resposta> respostasAtuais) {
			return Mapeador.ResetSyncRespostasQuestionario(codigoTarefaInterno, codigoQuestionario, idItem, respostasAtuais);
		}
		public void AtualizeCodigoTarefaNaResposta(Int64 codigoChecklist, Int64 codigoPergunta, Int32 codigoTarefaInterno, string resposta, long codigoTarefa) {
			Mapeador.AtualizeCodigoTarefaNaResposta(codigoChecklist, codigoPergunta, codigoTarefaInterno, resposta, codigoTarefa);
		}
		public List<Resposta> ObtenhaFotosDaPerguntaTeste(int codigoTarefaInterno, long codigoCheckList, long codigoPergunta) {
			return this.Mapeador.ObtenhaFotosDaPerguntaTeste(codigoTarefaInterno, codigoCheckList, codigoPergunta);
		}
		public List<Checklist> ObtenhaQuestionariosSugestao(string Descricao, Boolean ApenasEquipamentos) {
			return this.Mapeador.ObtenhaQuestionariosSugestao(Descricao, ApenasEquipamentos);
		}
		/// <summary>
		/// A null or empty mapper result gives an empty list.
		/// </summary>
		public List<Int64> ObtenhaTodosQuestionariosCodigo() {
			var lst = this.Mapeador.ObtenhaTodosQuestionariosCodigo();
			if (lst != null && lst.Count > 0) {
				return lst.Select(x => x.Codigo).ToList();
			}
			return new List<long>();
		}
		public Checklist ObtenhaChecklist(Int64 Codigo) {
			return this.Mapeador.ObtenhaChecklist(Codigo);
		}

		#region RESPONDA CHECKLIST

		/// <summary>
		/// Reloads the task to pick up its current codes, then saves a new answer only when
		/// AtualizaResposta reports a change. The answer is sent to the server only when the task
		/// has a server code. The local save happens before the send, so a failed send is rethrown
		/// but the saved answer remains.
		/// </summary>
		public async Task RespondaChecklistAsync(string resposta, Tarefa tarefa, Pergunta pergunta, long codigoChecklist, string IDItem, DateTime data, string observacao = "") {
			try {
				Tarefa tarefaAtualizada = ServicoDeTarefa.RecarregueTask(tarefa);

				Resposta primeiraResposta = ServicoDeChecklist.ObtenhaServico()
					.ObtenhaResposta(tarefa.CodigoInterno, pergunta.Codigo, IDItem);
				if (this.AtualizaResposta(primeiraResposta, resposta)) {
					var equipamentoApp = 0;
					var equipamento = 0;
					// The answer is stored with both equipment codes zero.
					Resposta R = new Resposta(codigoChecklist, pergunta.Codigo, tarefaAtualizada.CodigoTarefa, tarefaAtualizada.CodigoInterno, resposta, data, IDItem, observacao, equipamentoApp, equipamento, false);
					this.Responda(R);
					if (tarefaAtualizada.CodigoTarefa > 0) {
						if (UtilAmbiente.ehOnPremise) {
							await WebserviceRest.WebServiceChecklist.RespondaChecklistAsync(R, false);
						} else {
							await WebServiceSoap.WebServiceChecklist.RespondaChecklistAsync(R, false);
						}
					}
				}
			} catch (Exception Ex) {
				UtilExcessao.TrateExcessao(Ex);
				throw;
			}
		}

		public void UpdateEquipamentoNaResposta(Int64 CodigoEquipamento, Int32 CodigoEquipamentoApp, Int64 CodigoPergunta, Int32 CodigoTarefaInterno, Int64 CodigoChecklist, string Id) {
			Mapeador.UpdateEquipamentoNaResposta(CodigoEquipamento, CodigoEquipamentoApp, CodigoPergunta, CodigoTarefaInterno, CodigoChecklist, Id);
		}

		public void Responda(List<Resposta> Respostas) {
			this.Mapeador.SalveResposta(Respostas);
		}
		public Resposta Responda(Resposta R) {
			return this.Mapeador.SalveResposta(R);
		}
		public Resposta RespondaPerguntaFoto(Resposta R) {
			return this.Mapeador.SalveRespostaPerguntaFoto(R);
		}
		/// <summary>
		/// The first answer supplies the keys used to read the stored photos, so the list must not
		/// be empty. Stored photos that Except (using Resposta equality) does not find in the new
		/// list are deleted before each new answer is saved.
		/// </summary>
		public void RespondaQuestionarioComFoto(List<Resposta> respostas) {
			var resposta = respostas.FirstOrDefault();
			var fotosCadastradas = ObtenhaFotosDaPergunta(resposta.CodigoTarefaInterno, resposta.CodigoCheckList, resposta.CodigoPergunta, resposta.Id);
			foreach (Resposta fotoDasRespostas in fotosCadastradas.Except(respostas).ToList()) {
				ExcluaRespostaChecklistFoto(fotoDasRespostas);
			}
			foreach (Resposta item in respostas) {
				this.Responda(item);
			}
		}

		/// <summary>
		/// With a stored answer, reports a change only when the text differs ignoring case under
		/// the current culture; stored "Sim" against new "sim" gives false. Without one, any
		/// non-empty new text counts as a change.
		/// </summary>
		private Boolean AtualizaResposta(Resposta RespostaBD, string NovaResposta) {
			if (RespostaBD != null) {
				return !String.Equals(NovaResposta, RespostaBD.DescricaoResposta, StringComparison.CurrentCultureIgnoreCase);
			} else {
				return !String.IsNullOrEmpty(NovaResposta);
			}
		}


		#endregion

		public void AtualizePerguntaRespondida(Resposta resposta) {
			this.Mapeador.AtualizePerguntaRespondida(resposta);
		}
		public void AtualizeRespostaSincronizada(Resposta resposta, Boolean sincronizada) {
			this.Mapeador.AtualizeRespostaSincronizada(resposta, sincronizada);
		}
		public void AtualizeSequencial(Resposta resposta) {
			this.Mapeador.AtualizeSequencial(resposta);
		}
		public void AtualizePerguntaFotoRespondida(Resposta resposta) {
			this.Mapeador.AtualizePerguntaFotoRespondida(resposta);
		}
		public void AtualizeEnviandoRespostaServer(Int64 CodigoPergunta, Boolean Enviando, String idItem) {
			this.Mapeador.AtualizeEnviandoRespostaServer(CodigoPergunta, Enviando, idItem);
		}
		public void AtualizeEnviandoRespostaServer(List<Resposta> respostas, Boolean enviando) {
			this.Mapeador.AtualizeEnviandoRespostaServer(respostas, enviando);
		}
		public void AtualizePathFoto(Resposta resposta, string path) {
			this.Mapeador.AtualizePathFoto(resposta, path);
		}
		public void AtualizeThumbPathFoto(Resposta resposta, string path) {
			this.Mapeador.AtualizeThumbPathFoto(resposta, path);
		}
		/// <summary>
		/// Resolves missing server equipment codes from app codes and persists them; answers whose
		/// equipment has no server code yet are skipped until a later call. It also fills a missing
		/// task server code from the internal one. Answers of TipoResposta 11 or 12 with a task
		/// code are returned only when they have a local photo path.
		/// </summary>
		public List<Resposta> ObtenhaRespostasNaoEnviadasServer() {
			List<Resposta> query = this.Mapeador.ObtenhaRespostasNaoEnviadasServer();
			List<Resposta> retorno = new List<Resposta>();

			foreach (var item in query) {
				if (item.CodigoEquipamentoApp > 0 && item.CodigoEquipamento == 0) {
					var resultado = ServicoDeEquipamento.Instancia.GetEquipamento(item.CodigoEquipamentoApp);
					if (resultado != null && resultado.Codigo > 0) {
						item.CodigoEquipamento = resultado.Codigo;
						ObtenhaServico().UpdateEquipamentoNaResposta(resultado.Codigo, resultado.CodigoApp, item.CodigoPergunta, item.CodigoTarefaInterno, item.CodigoCheckList, item.Id);
					} else {
						continue;
					}
				}
				if (item.CodigoTarefaAbs == 0 && item.CodigoTarefaInterno > 0) {
					var codigoExterno = ServicoDeTarefa.ObtenhaServico().ObtenhaCodigoExternoPeloInterno(item.CodigoTarefaInterno);
					if (codigoExterno > 0) {
						item.CodigoTarefaAbs = codigoExterno;
						AtualizeCodigoTarefaNaResposta(item.CodigoCheckList, item.CodigoPergunta, item.CodigoTarefaInterno, item.DescricaoResposta, codigoExterno);
					}
				}

				ObtenhaRespostaUnica(item.CodigoTarefaInterno, item.CodigoPergunta, item.DescricaoResposta);

				var isPerguntaFoto = item.Pergunta != null && (item.Pergunta.TipoResposta == 12 || item.Pergunta.TipoResposta == 11);

				if (item.CodigoTarefaAbs > 0 && isPerguntaFoto) {
					if (!string.IsNullOrWhiteSpace(item.PathFoto)) {
						retorno.Add(item);
					}
				} else {
					retorno.Add(item);
				}
			}
			return retorno;
		}
		public List<ItemResposta> ObtenhaItensResposta(Int64 CodigoPergunta) {
			return this.Mapeador.ObtenhaItensResposta(CodigoPergunta);
		}
		public List<ItemResposta> ObtenhaItensResposta(Int64 CodigoPergunta, String FiltroDescricao, Int32 Paginacao) {
			return this.Mapeador.ObtenhaItensResposta(CodigoPergunta, FiltroDescricao, Paginacao);
		}
		public void ExcluaRespostaChecklist(int CodigoTarefaApp, string id) {
			Mapeador.ExcluaRespostaChecklist(CodigoTarefaApp, id);
		}
		/// <summary>
		/// Besides deleting the answer, it can tell the task to stop suggesting its default
		/// questionnaire.
		/// </summary>
		public void ExcluaRespostaChecklist(Resposta resposta, bool ApenasAtualiza, bool ParaDeSugerirQuestionarioPadrao) {
			Mapeador.ExcluaRespostaChecklist(resposta, ApenasAtualiza);
			if (ParaDeSugerirQuestionarioPadrao) {
				ServicoDeTarefa.ObtenhaServico().UpdateParaDeSugerirQuestionarioPadrao(resposta.CodigoTarefaInterno);
			}
		}
		public void ExcluaRespostaChecklistFoto(Resposta resposta, bool apenasAtualizacao = false, bool valideDescricaoFoto = false) {
			Mapeador.ExcluaRespostaChecklistFoto(resposta, apenasAtualizacao, valideDescricaoFoto);
		}

		public void ExcluaRespostaTipoFotoChecklist(Resposta resposta) {
			Mapeador.ExcluaRespostaTipoFotoDoChecklist(resposta);
		}

		public void AtualizeObservacaoResposta(Resposta resposta, Boolean sincronizada) {
			this.Mapeador.AtualizeObservacaoResposta(resposta, sincronizada);
		}
		public void AtualizeResposta(Resposta resposta) {
			this.Mapeador.AtualizeResposta(resposta);
		}
		public List<Resposta> ObtenhaRespostasExcluidasNaoSync() {
			return this.Mapeador.ObtenhaRespostasExcluidasNaoSync();
		}
		public void TrateAlteracaoPergunta(Int64 CodigoPergunta, String Descricao) {
			this.Mapeador.TrateAlteracaoPergunta(CodigoPergunta, Descricao);
		}
		public void ExcluaCheckList(Int64 CodigoChk) {
			this.Mapeador.ExcluaCheckList(CodigoChk);
		}
		public void ExcluaPerguntaChecklist(long CodigoCheckList, long CodigoPergunta) {
			this.Mapeador.ExcluaPerguntaChecklist(CodigoCheckList, CodigoPergunta);
		}
		public void AddPerguntaCheckList(PerguntaDoChecklist PrgChk, Pergunta Prg, List<CydaTro.Objetos.ItemResposta> Itens) {
			this.Mapeador.AddPerguntaCheckList(PrgChk, Prg, Itens);
		}
		/// <summary>
		/// True when the mapper returns any questionnaire suggestion for an empty description with
		/// no equipment restriction.
		/// </summary>
		public Boolean TemChecklist() {
			return ObtenhaQuestionariosSugestao("", false).Count > 0;
		}

		public async System.Threading.Tasks.Task ExcluaItemChecklistToServerAsync(Resposta resposta) {
			if (UtilAmbiente.ehOnPremise) {
				await WebserviceRest.WebServiceChecklist.ExcluaItemChecklistAsync(resposta, false);
			} else {
				await WebServiceSoap.WebServiceChecklist.ExcluaItemChecklistAsync(resposta, false);
			}
		}

		/// <summary>
		/// Answers that have an app equipment code but no server equipment code are not sent;
		/// ObtenhaRespostasNaoEnviadasServer fills that code in later.
		/// </summary>
		public async System.Threading.Tasks.Task RespostaChecklistToServerAsync(Resposta resposta) {
			if (resposta.CodigoEquipamentoApp > 0 && resposta.CodigoEquipamento == 0) {
				return;
			}
			if (UtilAmbiente.ehOnPremise) {
				await WebserviceRest.WebServiceChecklist.RespondaChecklistAsync(resposta, false);
			} else {
				await WebServiceSoap.WebServiceChecklist.RespondaChecklistAsync(resposta, false);
			}
		}
		/// <summary>
		/// Applies the same equipment rule to the first answer only. For an empty list the
		/// null-conditional comparisons are false, so the call still goes out.
		/// </summary>
		public async System.Threading.Tasks.Task RespostaChecklistComFotoToServerAsync(long codigoTarefa, long codigoCheckList, long codigoPergunta, string itemId, List<Resposta> respostas, bool ehAlteracao) {
			var resposta = respostas.FirstOrDefault();
			if (resposta?.CodigoEquipamentoApp > 0 && resposta?.CodigoEquipamento == 0) {
				return;
			}
			if (UtilAmbiente.ehOnPremise) {
				await WebserviceRest.WebServiceChecklist.RespondaPerguntaComFotoAsync(respostas, ehAlteracao);
			} else {
				await WebServiceSoap.WebServiceChecklist.RespondaPerguntaComFotoAsync(codigoTarefa, codigoCheckList, codigoPergunta, itemId, respostas, ehAlteracao);
			}
		}
		public async Task<Boolean> CarregueQuestionariosFromServerAsync(TimeSpan? Timeout, bool todosQuestionarios = false) {
			if (UtilAmbiente.ehOnPremise) {
				return await WebserviceRest.WebServiceChecklist.CarregueChecklistsFromServerAsync(Timeout);
			} else {
				return await WebServiceSoap.WebServiceChecklist.CarregueCheckLists(Timeout, todosQuestionarios);
			}
		}

		/// <summary>
		/// Parses a comma-separated list of item codes and loads each item. For example, "3,,7"
		/// yields items 3 and 7 when both exist; empty segments and unknown codes are skipped. A
		/// non-numeric segment throws from Convert.ToInt32.
		/// </summary>
		public List<ItemResposta> RespostaStrToListItemResposta(String R) {
			if (!String.IsNullOrEmpty(R)) {
				List<string> n = Convert.ToString(R).Split(',').ToList();
				List<ItemResposta> Retorno = new List<ItemResposta>();
				foreach (String i in n) {
					if (!String.IsNullOrEmpty(i)) {
						ItemResposta item = ObtenhaServico().ObtenhaItemResposta(Convert.ToInt32(i));
						if (item != null) {
							Retorno.Add(item);

						}
					}
				}
				return Retorno;
			}
			return new List<ItemResposta>();
		}

		public void AtualizeUrlResposta(Resposta resposta) {
			Mapeador.AtualizeUrlResposta(resposta);
		}
	}
	
}
