using CydaTro.Objetos;
using CydaTro.Objetos.Produtos;
using CydaTro.Servicos;
using CydaTro.WebServiceSoap;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QuaroTro.Telas.ViewModels.Agenda
{
    /// <summary>
    /// Formulário de tarefa: o da nova tarefa do usuário (NovaTarefaViewModel), mais a criação de
    /// tarefa para um colaborador e a edição pelo gestor, que vão direto ao servidor
    /// </summary>
    public class NovaTarefaGestorViewModel : NovaTarefaViewModel, INavegacaoView
    {
        private readonly long CodigoUser;
        private readonly Cliente ClienteTarefa;
        private readonly Enumeradores.ContextoCriacaoTarefa Contexto;
        private readonly Tarefa TarefaEdicao;
        private bool Salvando;

        /// <summary>
        /// Tarefa criada pelo gestor para um colaborador (null quando volta sem salvar)
        /// </summary>
        public event Action<HistoricoTarefa> SalvouContextoGestor;

        /// <summary>
        /// Tarefa criada ou editada pelo usuário (null quando volta sem salvar)
        /// </summary>
        public event Action<Tarefa> SalvouContextoUser;

        public NovaTarefaGestorViewModel(long codigoUser, Cliente cliente, DateTime? data, Enumeradores.ContextoCriacaoTarefa contexto,
            Tarefa tarefaRetornoOuEdit, Gps posicaoAtual, CustosTemporariosNovaTarefa custos)
            : base(cliente, data, contexto, tarefaRetornoOuEdit, posicaoAtual)
        {
            CodigoUser = codigoUser;
            ClienteTarefa = cliente;
            Contexto = contexto;
            TarefaEdicao = tarefaRetornoOuEdit;
            Custos = custos ?? new CustosTemporariosNovaTarefa
            {
                ProdutosAssociados = new List<ProdutoAssociadoTarefa>(),
                ServicosAssociados = new List<ServicoAssociadoTarefa>(),
                CustosAdicionaisAssociados = new List<CustoAdicionalAssociadoTarefa>()
            };

            OnNovaTask += t => SalvouContextoUser?.Invoke(t);

            EscolhaCustos = new Command(async () => await EscolhaCustosAsync());
        }

        private bool EhContextoGestor => Contexto == Enumeradores.ContextoCriacaoTarefa.ByNovaTarefaGestor || Contexto == Enumeradores.ContextoCriacaoTarefa.ByEdicaoGestor;

        public CustosTemporariosNovaTarefa Custos { get; private set; }

        public Command EscolhaCustos { get; }

        public new void PosConstrutor()
        {
            base.PosConstrutor();

            if (EhContextoGestor)
            {
                Navegacao.SegundoBotao = new Command(async () => await SalveTarefaGestorAsync());
                Navegacao.ClicouVoltar += () => SalvouContextoGestor?.Invoke(null);
            }
        }

        private async Task EscolhaCustosAsync()
        {
            var custos = await UtilTarefa.Instancia.AdicionarCustosNovaTarefa(Custos, false, Contexto);
            if (custos != null)
            {
                Custos = custos;
            }
        }

        private async Task<bool> GestorOk()
        {
            if (DataTaskFull == null)
            {
                await UtilDisplayAlert.DisplayAlertOk("Você precisa informar a data e a hora da tarefa.");
                return false;
            }

            if (string.IsNullOrEmpty(DescricaoTarefa))
            {
                await UtilDisplayAlert.DisplayAlertOk("Você precisa informar a descrição da tarefa.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Cria (para o colaborador) ou edita a tarefa no servidor; a resposta traz as mensagens de
        /// recusa, vazia quando deu certo
        /// </summary>
        private async Task SalveTarefaGestorAsync()
        {
            if (Salvando || !await GestorOk()) return;

            Salvando = true;
            try
            {
                var custos = Custos;

                List<string> recusas = null;

                await UtilProgressao.InvokeShowAsync(async () =>
                {
                    if (Contexto == Enumeradores.ContextoCriacaoTarefa.ByEdicaoGestor)
                    {
                        recusas = await WebServiceTarefa.EditeTarefaAppGestorAsync(TarefaEdicao.CodigoTarefa, TarefaEdicao.CodigoInterno, CodigoUser, DataTaskFull.Value,
                            (int)PrioridadeTask, TipoDeTarefaTask?.Codigo ?? 0, QuestionarioTask?.Codigo ?? 0, DescricaoTarefa, custos, Guid.Empty);
                    }
                    else
                    {
                        recusas = await WebServiceTarefa.SalveTarefaGestor(UtilData.DateToDateApi(DataTaskFull.Value), (int)PrioridadeTask, CodigoUser,
                            ClienteTarefa?.CodigoAbsoluto ?? 0, string.Empty, TipoDeTarefaTask?.Codigo ?? 0, string.Empty, QuestionarioTask?.Codigo ?? 0,
                            DescricaoTarefa, TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).ToString(), custos);
                    }
                });

                if (recusas != null && recusas.Any())
                {
                    await UtilDisplayAlert.DisplayAlertOk(string.Join("\n", recusas), false);
                    return;
                }

                if (Contexto == Enumeradores.ContextoCriacaoTarefa.ByEdicaoGestor)
                {
                    if (TarefaEdicao.CodigoInterno > 0)
                        ServicoDeTarefa.ObtenhaServico().ObtenhaMapeador().EditeTarefaAppGestor(TarefaEdicao, DataTaskFull.Value, PrioridadeTask, TipoDeTarefaTask?.Codigo ?? 0, QuestionarioTask?.Codigo ?? 0, DescricaoTarefa, custos, true);
                    SalvouContextoUser?.Invoke(TarefaEdicao.Reload(false) ?? TarefaEdicao);
                    return;
                }

                VelneviaNavegacao.Voltar();
                SalvouContextoGestor?.Invoke(new HistoricoTarefa
                {
                    CodigoUser = CodigoUser,
                    CodigoCliente = ClienteTarefa?.CodigoAbsoluto ?? 0,
                    DataTarefa = DataTaskFull.Value
                });
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
            finally
            {
                Salvando = false;
            }
        }
    }
}
