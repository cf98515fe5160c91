using CydaTro.ObjetosJSON.Equipamentos;
using CydaTro.ObjetosJSON.Produtos;
using System;
using System.Collections.Generic;
using System.Linq;
using CydaTro.Objetos;
using CydaTro.Objetos.Produtos;

namespace CydaTro.ObjetosJSON
{
    public class TarefaApp
    {
        /// <summary>
        /// Server code of the task. ToTarefa copies it to CodigoTarefa, and ToRespostas, ToAnexo
        /// and the built answers and attachments use it as their task code.
        /// </summary>
        public long Codigo{get;set;}
        public int CodigoPmoc { get; set; }
        public long CodigoDe { get; set; }
        public long CodigoPara { get; set; }
        public string NomePara { get; set; }
        public long CodigoTarefaPai { get; set; }
        /// <summary>
        /// Filled from the constructor's DataTarefa argument and copied to Tarefa.DataDaTarefa.
        /// </summary>
        public DateTime DataDatarefa { get; set; }
        public string Endereco { get; set; }
        public string Orientacao { get; set; }
        public int Prioridade { get; set; }
        public long TipoTarefa { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        /// <summary>
        /// Besides being copied, this date and DataCheckOut decide the CheckIn/CheckOut flags in
        /// ToTarefa through UtilData.DataEhValida.
        /// </summary>
        public DateTime DataCheckIn { get; set; }
        public DateTime DataCheckOut { get; set; }
        public int Finalizacao { get; set; }
        public long CodigoCliente { get; set; }
        public string NomeCliente { get; set; }
        public long CodigoChecklist { get; set; }
        public bool Visualizada { get; set; }
        public DateTime DataVisualizacao { get; set; }
        public string Relato { get; set; }
        public string Assinatura64 { get; set; }
        public List<RespostaApp> RespostasChecklist { get; set; }
        public List<AnexoApp> Anexos { get; set; }
        public double Quilometragem { get; set; }
        public bool CheckInManual { get; set; }
        public bool KmAprovado { get; set; }
        /// <summary>
        /// Holds DateTime.MinValue when the constructor received null, so readers never see a
        /// nullable date here.
        /// </summary>
        public DateTime DataUltimoDeslocamento { get; set; }
        public DateTime DataCancelamentoUltimoDeslocamento { get; set; }
        public List<AssTagTarefaApp> Tags { get; set; }
        public List<OrcamentoApp> Orcamentos { get; set; }
        public List<EquipamentoApp> Equipamentos { get; set; }
        public bool CheckOutManual { get; set; }
        /// <summary>
        /// Not set by the constructor. ToTarefa uses it both as the received date and to decide
        /// SyncRecebida.
        /// </summary>
        public DateTime DataRecebimento { get; set; }
        public string NomeAssinatura { get; set; }
        public string DocAssinatura { get; set; }
        /// <summary>
        /// Read only by ToTarefa, which touches the displacement notification flags only when this
        /// is true.
        /// </summary>
        public bool EmDeslocamento { get; set; }
        public int QtdePendencias { get; set; }
        public string Guid { get; set; }
        public string ChaveAcesso { get; set; }
        public RespostaApp RespostaByWeb { get; set; }
        public bool emPausa { get; set; }
        public List<PauseTarefaApp> Pausas { get; set; }
        /// <summary>
        /// A duration kept as a DateTime value. When the constructor gets null, it becomes
        /// DateTime.MinValue.
        /// </summary>
        public DateTime TempoDeDuracao { get; set; }
        public long CodigoTicket { get; set; }
        public List<RespostaApp> RespostasByWebComFoto { get; set; }
        public Enumeradores.ClassificacaoPeriodicidade ClassificacaoPeriodicidade { get; set; }
        public List<TarefaProdutosApp> TarefaProdutos { get; set; }
        public List<TarefaServicosApp> TarefaServicos { get; set; }
        public List<TarefaCustosAdicionaisApp> TarefaCustosAdicionais { get; set; }
        public int TipoDesconto { get; set; }
        public decimal Desconto { get; set; }
        public string CodigoExterno { get; set; }
        public string UrlAssinatura { get; set; }
        public Guid CategoriaFinanceiraId { get; set; }

        /// <summary>
        /// Newtonsoft.Json uses this public parameterless constructor and then fills the properties
        /// through their setters, so JsonToTarefaApp depends on it.
        /// </summary>
        public TarefaApp()
        {

        }

        /// <summary>
        /// Copies the arguments one by one. Properties it does not take (Guid, ChaveAcesso,
        /// DataRecebimento, EmDeslocamento, emPausa, Pausas, Equipamentos, Orcamentos,
        /// TarefaProdutos, TarefaServicos, TarefaCustosAdicionais and others) keep their defaults,
        /// so the null-guarded to* methods return empty lists for an object built this way.
        /// urlAssinatura defaults to "" and categoriaFinanceira to Guid.Empty.
        /// </summary>
        public TarefaApp(long Codigo, long CodigoDe, long CodigoPara, string NomePara, long CodigoTarefaPai,
            DateTime DataTarefa, string Endereco, string Orientacao, int Prioridade,
            long TipoTarefa, double Latitude, double Longitude, DateTime DataCheckin, DateTime DataCheckout,
            int Finalizacao, long CodigoCliente, long CodigoChecklist, bool Visualizada, DateTime DataVisualizacao,
            string Relato, string Assinatura64, List<AnexoApp> Anexos, List<RespostaApp> RespostasChecklist,
            double Quilometragem, bool CheckInManual, bool KmAprovado, DateTime? DataUltimoDeslocamento,
            DateTime? DataCancelUltimoDeslocamento, List<AssTagTarefaApp> Tags, bool CheckoutManual, string NomeCliente,
            long CodigoTicket, int CodigoPmoc, Enumeradores.ClassificacaoPeriodicidade classificacaoPeriodicidade, 
            string codigoExterno, DateTime? tempoDuracaoTarefa, string urlAssinatura = "", Guid categoriaFinanceira = default(Guid))
        {
            this.Codigo = Codigo;
            this.CodigoDe = CodigoDe;
            this.CodigoPara = CodigoPara;
            this.NomePara = NomePara;
            this.CodigoTarefaPai = CodigoTarefaPai;
            this.DataDatarefa = DataTarefa;
            this.Endereco = Endereco;
            this.Orientacao = Orientacao;
            this.Prioridade = Prioridade;
            this.TipoTarefa = TipoTarefa;
            this.Latitude = Latitude;
            this.Longitude = Longitude;
            this.DataCheckIn = DataCheckin;
            this.DataCheckOut = DataCheckout;
            this.Finalizacao = Finalizacao;
            this.CodigoCliente = CodigoCliente;
            this.NomeCliente = NomeCliente;
            this.CodigoChecklist = CodigoChecklist;
            this.Visualizada = Visualizada;
            this.DataVisualizacao = DataVisualizacao;
            this.Relato = Relato;
            this.Assinatura64 = Assinatura64;
            this.Anexos = Anexos;
            this.RespostasChecklist = RespostasChecklist;
            this.Quilometragem = Quilometragem;
            this.CheckInManual = CheckInManual;
            this.KmAprovado = KmAprovado;
            // A null argument collapses to DateTime.MinValue. The same happens on the next line
            // and for tempoDuracaoTarefa.
            this.DataUltimoDeslocamento = DataUltimoDeslocamento ?? DateTime.MinValue;
            this.DataCancelamentoUltimoDeslocamento = DataCancelUltimoDeslocamento ?? DateTime.MinValue;
            this.Tags = Tags;
            this.CheckOutManual = CheckoutManual;
            this.CodigoTicket = CodigoTicket;
            this.CodigoPmoc = CodigoPmoc;
            this.ClassificacaoPeriodicidade = classificacaoPeriodicidade;
            this.CodigoExterno = codigoExterno;
            TempoDeDuracao = tempoDuracaoTarefa ?? DateTime.MinValue;
            this.UrlAssinatura = urlAssinatura;
            this.CategoriaFinanceiraId = categoriaFinanceira;
        }

        /// <summary>
        /// A JSON literal null yields a null result, and malformed text makes Newtonsoft.Json
        /// throw. Properties missing from the JSON keep their defaults.
        /// </summary>
        public static TarefaApp JsonToTarefaApp(string Json)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<TarefaApp>(Json);
        }

        /// <summary>
        /// Newtonsoft.Json also writes public read-only properties, so the output includes
        /// AnexosFotos, computed from Anexos at that moment.
        /// </summary>
        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// SyncCheckin, SyncCheckout and SyncVisualizada end up equal to CheckIn, CheckOut and
        /// Visualizada, and SyncKm is always true. The new Tarefa therefore carries these states as
        /// already matching what this object holds.
        /// </summary>
        public Tarefa ToTarefa()
        {
            // TipoDaVisita goes through Convert.ToInt32, which throws OverflowException if
            // TipoTarefa is outside the int range.
            var Tarefa= new Tarefa
            {
                CodigoTarefa = this.Codigo,
                CodigoTarefaPai = this.CodigoTarefaPai,
                CodigoDe = this.CodigoDe,
                DataDaTarefa = this.DataDatarefa,
                Endereco = this.Endereco,
                Orientacao = this.Orientacao,
                Prioridade = this.Prioridade,
                Latitude = this.Latitude,
                Longitude = this.Longitude,
                CheckIn = UtilData.DataEhValida(this.DataCheckIn),
                DataCheckin = this.DataCheckIn,
                EmPausa = emPausa,
                CheckOut = UtilData.DataEhValida(this.DataCheckOut),
                DataCheckOut = this.DataCheckOut,
                Visualizada = this.Visualizada,
                DataVisualizacao = this.DataVisualizacao,
                SyncVisualizada = this.Visualizada,
                TipoDaVisita = Convert.ToInt32(this.TipoTarefa),
                CodigoCliente = this.CodigoCliente,
                CodigoCheckList = this.CodigoChecklist,
                Finalizacao = this.Finalizacao,
                DataRecebimento = (UtilData.DataEhValida(this.DataRecebimento) ? this.DataRecebimento : UtilData.Now()),
                SyncRecebida = UtilData.DataEhValida(this.DataRecebimento), //Se data de recebimento eh maior que 0 quer dizer que eh uma tarefa do server
                SyncKm = true,
                Quilometragem = this.Quilometragem,
                CheckinManual = this.CheckInManual,
                CheckOutManual = this.CheckOutManual,
                QuilometragemAprovada = this.KmAprovado,
                TempoDuracao = this.TempoDeDuracao,
                CodigoTicket = this.CodigoTicket,
                Guid = this.Guid,
                ChaveAcesso = this.ChaveAcesso,
                QtdePendenciasHistorico = QtdePendencias,
                CodigoExterno = this.CodigoExterno
            };
            Tarefa.CodigoPmoc = this.CodigoPmoc;
            Tarefa.ClassificacaoPeriodicidade = this.ClassificacaoPeriodicidade;

            // These lines must run after the initializer because they read the CheckIn and
            // CheckOut flags it computed from the dates.
            Tarefa.SyncCheckin = Tarefa.CheckIn;
            Tarefa.SyncCheckout = Tarefa.CheckOut;
            // When EmDeslocamento is false, neither flag is assigned and both keep Tarefa's own
            // defaults. Inside this branch, CancelouNotificacaoDeslocamento always receives false.
            if (EmDeslocamento)
            {
                Tarefa.NotificouDeslocamento = EmDeslocamento;
                Tarefa.CancelouNotificacaoDeslocamento = !EmDeslocamento;
            }

            return Tarefa;
        }

        /// <summary>
        /// Expects RespostasChecklist to be non-null, since foreach over a null list throws
        /// NullReferenceException. The device equipment list is fetched once, before the loop, so
        /// each answer is matched in memory instead of calling the service again.
        /// </summary>
        public List<Resposta> ToRespostas()
        {
            var lista = new List<Resposta>();
            var equipamentoInDispositivo = Servicos.ServicoDeEquipamento.Instancia.GetEquipamentos();
            foreach (var R in RespostasChecklist)
            {
                var codigoEquipamentoApp = 0;
                // Looks up only positive equipment codes. For example, an answer with
                // CodigoEquipamento 42, matched to a stored equipment with Codigo 42 and CodigoApp
                // 7, gets 7. A code of 0, or one with no stored match, leaves 0.
                if (R.CodigoEquipamento > 0)
                    codigoEquipamentoApp = equipamentoInDispositivo.FirstOrDefault(e => e.Codigo == R.CodigoEquipamento)?.CodigoApp ?? 0;

                Resposta r = new Resposta(R.CodigoChecklist,
                    R.CodigoPergunta, this.Codigo, 0, R.Resposta,
                    R.Data, R.ItemID, R.Observacao, R.CodigoEquipamento, codigoEquipamentoApp, true);

                r.CodigoEquipamento = R.CodigoEquipamento;

                lista.Add(r);
            }
            return lista;
        }

        /// <summary>
        /// Expects Anexos to be non-null. The int TipoAnexo is cast to Enumeradores.TipoAnexo, and
        /// a C# enum cast accepts any int, including values with no named member.
        /// </summary>
        public List<AnexoTarefa> ToAnexo()
        {
            var lista = new List<AnexoTarefa>();
            foreach (var A in Anexos)
            {
                lista.Add(new AnexoTarefa(A.CodigoAnexo, 0, this.Codigo, (Enumeradores.TipoAnexo)A.TipoAnexo,
                    A.Descricao, A.Rotacao, A.Url, A.CodigoDono, A.Extensao, A.NomeArquivo, true, ""));
            }
            return lista;
        }

        /// <summary>
        /// Each tag keeps its own CodigoTarefa from the JSON rather than this task's Codigo. Tags
        /// must be non-null for the loop to run.
        /// </summary>
        public List<AssociacaoTagTarefa> ToTag()
        {
            var lista = new List<AssociacaoTagTarefa>();
            foreach (var T in Tags)
            {
                lista.Add(new AssociacaoTagTarefa(T.CodigoTag, T.CodigoTarefa, 0, T.CodigoUser, T.Data, true));
            }
            return lista;
        }

        /// <summary>
        /// Rebuilt on every read from Anexos, keeping only entries whose TipoAnexo equals 2. It
        /// throws if Anexos is null.
        /// </summary>
        public List<AnexoApp> AnexosFotos
        {
            get
            {
                var lista = new List<AnexoApp>();
                foreach (var Anexo in Anexos)
                {
                    if (Anexo.TipoAnexo == 2)
                    {
                        lista.Add(Anexo);
                    }
                }
                return lista;
            }
        }

        /// <summary>
        /// A null Pausas gives an empty list. Each pause keeps its server codes, gets 0 for both
        /// app-side codes, maps InicioDate/FimDate to InicioPausa/FimPausa, and is marked Sync =
        /// true.
        /// </summary>
        public List<PauseTarefa> toPausa()
        {
            if (Pausas == null) return new List<PauseTarefa>();

            var lista = new List<PauseTarefa>();

            foreach (var J in Pausas)
            {
                lista.Add(new PauseTarefa
                {
                    Codigo = J.Codigo,
                    CodigoApp = 0,
                    CodigoTarefa = J.CodigoTarefa,
                    CodigoTarefaApp = 0,
                    ehPausaVigente = J.ehPausaVigente,
                    InicioPausa = J.InicioDate,
                    FimPausa = J.FimDate,
                    Justificativa = J.Justificativa,
                    Motivo = J.Motivo,
                    Sync = true
                });
            }

            return lista;
        }

        /// <summary>
        /// Each item's conversion is delegated to EquipamentoApp.toEquipamentoFull, and the order
        /// of Equipamentos is kept.
        /// </summary>
        public List<Objetos.Equipamentos.EquipamentoFull> toEquipamento()
        {
            if (Equipamentos == null) return new List<Objetos.Equipamentos.EquipamentoFull>();

            var lista = new List<Objetos.Equipamentos.EquipamentoFull>();

            foreach (var EquipamentoApp in Equipamentos)
            {
                lista.Add(EquipamentoApp.toEquipamentoFull());
            }

            return lista;
        }

        /// <summary>
        /// The whole list goes to OrcamentoApp.toOrcamentoFull in one call. A null Orcamentos
        /// short-circuits to an empty list.
        /// </summary>
        public List<Objetos.Produtos.OrcamentoFull> toOrcamento()
        {
            if (Orcamentos == null)
                return new List<OrcamentoFull>();

            return Produtos.OrcamentoApp.toOrcamentoFull(Orcamentos);
        }

        /// <summary>
        /// Returns an empty list when TarefaProdutos is null. Otherwise
        /// TarefaProdutosApp.TarefaAssociadoProduto resolves each product against the device.
        /// </summary>
        public List<ProdutoAssociadoTarefa> toProdutosTarefa()
        {
            if (TarefaProdutos == null)
                return new List<ProdutoAssociadoTarefa>();

            return TarefaProdutosApp.TarefaAssociadoProduto(TarefaProdutos);
        }

        /// <summary>
        /// The same null guard as for products, then delegation to
        /// TarefaServicosApp.TarefaAssociadoServico.
        /// </summary>
        public List<ServicoAssociadoTarefa> toServicosTarefa()
        {
            if (TarefaServicos == null)
                return new List<ServicoAssociadoTarefa>();

            return TarefaServicosApp.TarefaAssociadoServico(TarefaServicos);
        }

        /// <summary>
        /// The same null guard, then delegation to
        /// TarefaCustosAdicionaisApp.TarefaAssociadoCustoAdicional.
        /// </summary>
        public List<CustoAdicionalAssociadoTarefa> toCustosAdicionaisTarefa()
        {
            if (TarefaCustosAdicionais == null)
                return new List<CustoAdicionalAssociadoTarefa>();

            return TarefaCustosAdicionaisApp.TarefaAssociadoCustoAdicional(TarefaCustosAdicionais);
        }

    }
}
