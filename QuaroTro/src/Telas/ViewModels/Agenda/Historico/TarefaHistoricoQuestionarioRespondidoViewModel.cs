/*
 * Shows one answered checklist from a task history entry: the answers for a given item ID, the
 * checklist name and header, the linked equipment and one read-only view per question. The
 * constructor runs Inicie synchronously to filter the answers and load the checklist and equipment
 * details. The owning view then calls MostreRespostas with a StackLayout to fill. That method
 * builds every question view on a background task after a 500 ms delay and adds them on the main
 * thread in one batch. The checklist code and equipment code both come from the first matching
 * answer.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Util;
using CydaTro.Objetos;
using CydaTro.ObjetosJSON;
using CydaTro.Servicos;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QuaroTro.Telas.ViewModels.Agenda.Historico
{
    public class TarefaHistoricoQuestionarioRespondidoViewModel : BaseViewModel
    {
        private string _NomeQuestionario; public string NomeQuestionario { get { return _NomeQuestionario; } set { SetProperty(ref _NomeQuestionario, value); } }
        public List<RespostaApp> Respostas { get; set; }

        private string _CabecalhoQuestionario; public string CabecalhoQuestionario { get { return _CabecalhoQuestionario; } set { SetProperty(ref _CabecalhoQuestionario, value); } }
        private bool _showEquipamentos; public bool showEquipamentos { get { return _showEquipamentos; } set { SetProperty(ref _showEquipamentos, value); } }
        private string _NomeEquipamento; public string NomeEquipamento { get { return _NomeEquipamento; } set { SetProperty(ref _NomeEquipamento, value); } }
        private string _IDEquipamento; public string IDEquipamento { get { return _IDEquipamento; } set { SetProperty(ref _IDEquipamento, value); } }
        /// <summary>
        /// Set by Inicie. GetPerguntas depends on it, so Inicie must finish before MostreRespostas
        /// runs.
        /// </summary>
        public long CodigoQuestionario { get; set; }


        /// <summary>
        /// These three values are copied in Inicie and used only when building the photo question
        /// view.
        /// </summary>
        private long _codigoTarefa;
        private int _codigoInternoTarefa;
        private string _idItem;

        public TarefaHistoricoQuestionarioRespondidoViewModel(HistoricoTarefa historico, string iditem)
        {
            this.Respostas = new List<RespostaApp>();
            Inicie(historico, iditem);
        }

        private void Inicie(HistoricoTarefa historico, string iditem)
        {
            try
            {

                _idItem = iditem;
                _codigoTarefa = historico.CodigoTarefa;
                _codigoInternoTarefa = historico.CodigoInterno;
                foreach (RespostaApp R in historico.TarefaApp.RespostasChecklist)
                {
                    // Item IDs match ignoring case under the invariant culture, so "abc" matches
                    // "ABC".
                    if (string.Equals(R.ItemID, iditem, StringComparison.InvariantCultureIgnoreCase))
                    {
                        Respostas.Add(R);
                    }
                }

                // Only the first matching answer decides which checklist is loaded.
                CodigoQuestionario = Respostas.FirstOrDefault().CodigoChecklist;
                var Checklist = ServicoDeChecklist.ObtenhaServico().ObtenhaChecklist(CodigoQuestionario);
                // If the checklist is not found, a null description goes to FormataNome and the
                // header stays null.
                NomeQuestionario = UtilString.FormataNome(Checklist?.Descricao);
                CabecalhoQuestionario = Checklist?.Cabecalho;

                var codigoEquipamento = Respostas.FirstOrDefault().CodigoEquipamento;

                // A code of zero or less means no linked equipment, so showEquipamentos stays
                // false; it also stays false when the lookup returns null.
                if (codigoEquipamento > 0)
                {
                    var Equip = ServicoDeEquipamento.Instancia.GetEquipamento(codigoEquipamento);

                    if (Equip != null)
                    {
                        showEquipamentos = true;
                        NomeEquipamento = Equip.Nome;
                        IDEquipamento = Equip.Identificador;
                    }
                }
            }
            catch (Exception e)
            {
                UtilEx.MostreExTela(e);
            }
        }

        /// <summary>
        /// Queries the service on every read and does not cache; MostreRespostas reads it once per
        /// call.
        /// </summary>
        private List<Pergunta> GetPerguntas
        {
            get
            {
                return ServicoDeChecklist.ObtenhaServico().ObtenhaPerguntasCheckList(CodigoQuestionario);
            }
        }

        /// <summary>
        /// Fire-and-forget: returns at once, and the views appear on the layout later.
        /// </summary>
        public void MostreRespostas(StackLayout stackLayout)
        {
            Task.Factory.StartNew(async () =>
             {
                 await Task.Delay(500);
                 await UtilProgressao.InvokeShowAsync(async () =>
                 {
                     await Task.CompletedTask;

                     try
                     {
                         // Views are gathered here and added together, so the layout changes only
                         // once and only on the main thread.
                         var listaView = new List<View>();

                         foreach (Pergunta pergunta in GetPerguntas)
                         {
                             // Picks a view by TipoResposta: 1 text; 2, 4 and 7 number, with the
                             // type passed on; 3 boolean; 5 and 8 date-time, with the type passed
                             // on; 12 photos; 11 signature; any other value an item list. Views
                             // follow the order of GetPerguntas.
                             switch (pergunta.TipoResposta)
                             {
                                 case 1: listaView.Add(new Views.Agenda.Relatorio.Questionario.QuestionarioPerguntaTexto(pergunta, false, null, GetRespostaAtual(pergunta.Codigo))); break;
                                 case 2: listaView.Add(new Views.Agenda.Relatorio.Questionario.QuestionarioPerguntaNumero(pergunta, pergunta.TipoResposta, false, null, GetRespostaAtual(pergunta.Codigo))); break;
                                 case 3: listaView.Add(new Views.Agenda.Relatorio.Questionario.QuestionarioPerguntaBool(pergunta, false, null, GetRespostaAtual(pergunta.Codigo))); break;
                                 case 5: listaView.Add(new Views.Agenda.Relatorio.Questionario.QuestionarioPerguntaDateTime(pergunta, pergunta.TipoResposta, false, null, GetRespostaAtual(pergunta.Codigo))); break;
                                 case 4: listaView.Add(new Views.Agenda.Relatorio.Questionario.QuestionarioPerguntaNumero(pergunta, pergunta.TipoResposta, false, null, GetRespostaAtual(pergunta.Codigo))); break;
                                 case 8: listaView.Add(new Views.Agenda.Relatorio.Questionario.QuestionarioPerguntaDateTime(pergunta, pergunta.TipoResposta, false, null, GetRespostaAtual(pergunta.Codigo))); break;
                                 case 7: listaView.Add(new Views.Agenda.Relatorio.Questionario.QuestionarioPerguntaNumero(pergunta, pergunta.TipoResposta, false, null, GetRespostaAtual(pergunta.Codigo))); break;
                                 case 12:
                                     {
                                         // Every answer for this question becomes a photo entry,
                                         // so one question can show several photos, unlike
                                         // GetRespostaAtual, which takes only the first.
                                         var fotos = Respostas.Where(x => x.CodigoPergunta == pergunta.Codigo)
                                                              .Select(x => x.ToResposta())
                                                              .ToList();

                                         listaView.Add(new Views.Agenda.Relatorio.Questionario.QuestionarioPerguntaFotos(_codigoTarefa,
                                                                                                                         _codigoInternoTarefa,
                                                                                                                         CodigoQuestionario,
                                                                                                                         0,
                                                                                                                         pergunta,
                                                                                                                         _idItem,
                                                                                                                         fotos,
                                                                                                                         false,
                                                                                                                         null));
                                         break;
                                     }
                                 case 11:
                                     {
                                         // Takes the first converted answer for this question; the
                                         // result is null when none exists. The predicate repeats
                                         // the code comparison on the converted object.
                                         var assinatura = Respostas.Where(x => x.CodigoPergunta == pergunta.Codigo)
                                                                   .Select(resApp => resApp.ToResposta())
                                                                   .FirstOrDefault(res => res.CodigoPergunta == pergunta.Codigo);

                                         listaView.Add(new Views.Agenda.Relatorio.Questionario.QuestionarioPerguntaAssinatura(pergunta, false, null, assinatura));
                                         break;
                                     }
                                 default: listaView.Add(new Views.Agenda.Relatorio.Questionario.QuestionarioPerguntaItens(pergunta, pergunta.TipoResposta, false, null, GetRespostaAtual(pergunta.Codigo))); break;

                             }
                         }

                         // Changes to the StackLayout must happen on the main thread, so only the
                         // final add is marshalled.
                         Device.BeginInvokeOnMainThread(async () =>
                         {
                             await stackLayout.Children.AddRangeAsync(listaView);
                         });


                     }
                     catch (Exception e)
                     {
                         UtilEx.MostreExTela(e);
                     }
                 });
             });
        }

        /// <summary>
        /// Returns the answer text of the first answer for the question, or null when the question
        /// has no answer.
        /// </summary>
        private string GetRespostaAtual(long CodigoPergunta)
        {
            var respostaApp = Respostas.FirstOrDefault(r => r.CodigoPergunta == CodigoPergunta);
            return respostaApp?.Resposta;
        }
    }
}
