/*
 * Summarises one checklist instance of a task, identified by IDItem, for the history screen. It
 * holds that instance's answers, questions, checklist and equipment, and derives an indicator and
 * pending text from two counts: unanswered required questions and a missing equipment association.
 * Respostas must be non-null for every computed property, and the pending count also needs
 * Perguntas. The pending count and EhQuestionarioPadrao look up the task through ServicoDeTarefa
 * on each read. The pending count also removes questions from Perguntas in place.
 */
using static Enumeradores;
using CydaTro.Objetos.Equipamentos;
using CydaTro.Servicos;
using CydaTro.Utilidades;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CydaTro.Objetos
{
    public class ResumoChk
    {
        public ResumoChk() { }
        public ResumoChk(int CodigoInternoTarefa, string IDItem, bool TemPendencia, DateTime DataUltimaResposta, List<Resposta> Respostas
                       , List<Pergunta> Perguntas, Checklist Checklist, Equipamento Equipamento)
        {
            this.CodigoInternoTarefa = CodigoInternoTarefa;
            this.IDItem = IDItem;
            this.TemPendencia = TemPendencia;
            this.DataUltimaResposta = DataUltimaResposta;
            this.Respostas = Respostas;
            this.Perguntas = Perguntas;
            this.Checklist = Checklist;
            this.Equipamento = Equipamento;
        }

        public int CodigoInternoTarefa { get; set; }
        public string IDItem { get; set; }
        public bool TemPendencia { get; set; }
        public DateTime DataUltimaResposta { get; set; }
        public List<Resposta> Respostas { get; set; }
        public List<Pergunta> Perguntas { get; set; }
        public Checklist Checklist { get; set; }
        public Equipamento Equipamento { get; set; }

        #region Propriedades computadas
        /// <summary>
        /// The predicate ignores each answer, so this is true exactly when Respostas has any entry
        /// and DataUltimaResposta is not MinValue.
        /// </summary>
        public bool JaFoiRespondido => Respostas.Any(x => !DateTime.MinValue.Equals(DataUltimaResposta));
        /// <summary>
        /// A null Checklist, or a null description, shows the fixed fallback text.
        /// </summary>
        public string NomeChecklist => Checklist?.Descricao ?? "Questionário desconhecido";
        public IndicadorCellView IndicadorToHistorico
        {
            get
            {
                // A single answer with blank text and no photo is treated as not started, so it
                // gets Go before any counting.
                if (Respostas.Count == 1)
                {
                    Resposta respostavazia = (Respostas.FirstOrDefault());

                    if (string.IsNullOrWhiteSpace(respostavazia.DescricaoResposta) && (string.IsNullOrEmpty(respostavazia.PathFoto)))
                    {
                        return IndicadorCellView.Go;
                    }
                }
                int qtdeObrigatoriasSemResposta = QtdePerguntasObrigatoriasSemResposta;
                // Go when required answers are missing, equipment is pending or nothing was
                // answered; otherwise Check.
                if ((qtdeObrigatoriasSemResposta > 0) || TemPendenciaDeEquipamento || (!JaFoiRespondido))
                    return IndicadorCellView.Go;
                return IndicadorCellView.Check;
            }
        }

        /// <summary>
        /// Pendências que aparecem na tela de histórico.
        /// </summary>
        public string TextoPendencias
        {
            get
            {
                // For example, 2 missing plus pending equipment gives "2 respostas obrigatórias +
                // associação de equipamento". 1 missing with no equipment gives "1 resposta
                // obrigatória " with a trailing space.
                int qtdeObrigatoriasSemResposta = QtdePerguntasObrigatoriasSemResposta;
                if (qtdeObrigatoriasSemResposta > 0)
                {
                    string plural = qtdeObrigatoriasSemResposta > 1 ? "respostas" : "resposta";
                    string plural2 = qtdeObrigatoriasSemResposta > 1 ? "obrigatórias" : "obrigatória";
                    string equipamento = TemPendenciaDeEquipamento ? "+ associação de equipamento" : "";
                    return $"{qtdeObrigatoriasSemResposta} {plural} {plural2} {equipamento}";
                }
                else if (TemPendenciaDeEquipamento)
                    return "Associação de equipamento";
                return string.Empty;
            }
        }
        /// <summary>
        /// Pending when a non-null checklist requires equipment and no answer carries a server or
        /// app equipment code.
        /// </summary>
        private bool TemPendenciaDeEquipamento
            => (Checklist != null) && !Respostas.Any(x => x.CodigoEquipamento > 0 || x.CodigoEquipamentoApp > 0) && Checklist.EquipamentoObrigatorio;
        private int QtdePerguntasObrigatoriasSemResposta
        {
            get
            {
                int resultado = 0;
                // Keeps this item's answers that have a question and some content, keyed by
                // question code. Anonymous types compare by value, so the Contains(new { p.Codigo
                // }) below matches. Each r.Pergunta is a service lookup.
                var respostas = Respostas.Where(r => r.Id == IDItem && r.Pergunta != null && (!string.IsNullOrEmpty(r.DescricaoResposta) || !string.IsNullOrEmpty(r.PathFoto))).ToLookup(r => new { r.Pergunta.Codigo });
                Tarefa tarefa = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(CodigoInternoTarefa);
                var listaPerguntas = Perguntas;
                // For tasks whose periodicity classification is not Padrao, questions with a
                // disabled periodicity are removed from Perguntas itself, not from a copy.
                if (tarefa != null && (int)tarefa.ClassificacaoPeriodicidade != (int)ClassificacaoPeriodicidade.Padrao)
                {
                    var periodicidadesHabilitadas = UtilClassificacaoPeriodicidadeTarefa.ObtenhaPeriodicidades(tarefa.ClassificacaoPeriodicidade);
                    listaPerguntas.RemoveAll(p => !periodicidadesHabilitadas.Contains((EnumPeriodicidade)p.Periodicidade));
                }

                for (int i = 0; i < listaPerguntas.Count; i++)
                {
                    Pergunta p = listaPerguntas[i];
                    // Signature questions are never counted. For example, 3 required questions,
                    // one of them a signature and one answered, give 1.
                    if (p.Obrigatorio && p.TipoResposta != (int) TipoResposta.Assinatura && !respostas.Contains(new { p.Codigo }))
                    {
                        resultado++;
                    }
                }
                return resultado;
            }
        }

        /// <summary>
        /// True only when the internal code is positive, the task exists and its checklist code
        /// equals this Checklist's code.
        /// </summary>
        public bool EhQuestionarioPadrao
        {
            get
            {
                if (CodigoInternoTarefa > 0)
                {
                    var tarefa = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(CodigoInternoTarefa);
                    if (tarefa != null)
                    {
                        // A null Checklist never matches the task's checklist.
                        return Checklist != null && tarefa.CodigoCheckList.Equals(Checklist.Codigo);
                    }
                }
                return false;
            }
        }
        #endregion
        /// <summary>
        /// False when Checklist is null.
        /// </summary>
        public bool EquipamentoEstaHabilitadoPraQuestionario()
        {
            return Checklist != null ? Checklist.VinculadoEquipamento : false;
        }
    }
}
