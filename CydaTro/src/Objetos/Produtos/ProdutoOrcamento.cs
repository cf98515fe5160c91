/*
 * Local SQLite models of a budget and the rows around it. ProdutoOrcamento holds the budget row
 * and derives display text, editability and creation context; it reads its stage and related items
 * through ServicoDeProduto on every access. ProdutoOrcamentoAlteracao records one change and
 * renders it as a Portuguese sentence, looking up the product, service, cost or stage it points
 * to. ProdutoOrcamentoContato and ProdutoTemplate are plain rows. Several properties read
 * UtilAmbiente.UserLogado, so a logged user must be set before they are used.
 */
using CydaTro.Servicos;
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;
using static Enumeradores;

namespace CydaTro.Objetos.Produtos
{
    [Table("tbProdutoOrcamento")]
    public class ProdutoOrcamento
    {
        /// <summary>
        /// New budgets start marked for sync and not deleted. Rows loaded by SQLite get their
        /// stored column values set over these defaults.
        /// </summary>
        public ProdutoOrcamento()
        {
            this.Sync = true;
            this.Excluido = false;
        }

        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int CodigoApp { get; set; }


        /// <summary>
        /// Id, Codigo and IDPublico are separate identifiers; only IDPublico appears in Titulo.
        /// </summary>
        public Guid Id { get; set; }
        public long Codigo { get; set; }
        public long IDPublico { get; set; }
        public long CodigoUser { get; set; }
        public string NomeUser { get; set; }
        public int CodigoTarefaApp { get; set; }
        public long CodigoTarefa { get; set; }
        /// <summary>
        /// Comma-separated task codes, parsed by ListaConvertCodigoTarefas.
        /// </summary>
        public string ListaCodigoTarefa { get; set; }
        public long CodigoCliente { get; set; }
        public int CodigoClienteApp { get; set; }
        public string NomeCliente { get; set; }
        public DateTime Data { get; set; }
        public long EtapaAtual { get; set; }
        /// <summary>
        /// Money amounts are kept as text and parsed on each read through UtilString helpers.
        /// </summary>
        public string Desconto { get; set; }
        public int TipoDesconto { get; set; }
        public string ValorTotal { get; set; }
        public string Observacao { get; set; }
        public string NotaInterna { get; set; }
        public string EmailsPosSave { get; set; }
        /// <summary>
        /// Portuguese share message with the budget date formatted by UtilString.FormataData and
        /// then lowercased.
        /// </summary>
        public string TextoShare
        {
            get
            {
                return "Olá! Aqui está o orçamento que foi solicitado " + UtilString.FormataData(this.Data, false, true).ToLower() + ". Acesse através do link:";
            }
        }

        private double ValorTotalDouble => UtilString.ToDoubleSafe(this.ValorTotal);
        /// <summary>
        /// Users without PodeVisualizarPrecosProdutosServicos get the masked R$ --. Otherwise the
        /// total is parsed and formatted by DoubleToMoneyBr. Any R$ in that text is then removed
        /// and the rest trimmed, and R$ is added back, so the prefix appears once however the
        /// helper formats.
        /// </summary>
        public string ValorTotalFormatado
        {
            get
            {
                if (!UtilAmbiente.UserLogado.PodeVisualizarPrecosProdutosServicos)
                    return "R$ --";
                return "R$ " + UtilString.DoubleToMoneyBr(ValorTotalDouble).Replace("R$", "")?.Trim();
            }
        }
        /// <summary>
        /// Prefixes the raw Desconto text as stored, without parsing it and without the price
        /// permission check applied to the total.
        /// </summary>
        public string DescontoFormatado { get { return $"R$ {this.Desconto}"; } }
        public double DescontoDouble { get { return UtilString.ToDoubleSafe(this.Desconto); } }
        public decimal DescontoDecimal { get { return UtilString.ToDecimalSafe(this.Desconto); } }
        /// <summary>
        /// With IDPublico 15 and formatted name X, the title is #15 - X. With no positive IDPublico
        /// it is the formatted name alone, and #Sincronizando appears only when that is empty too.
        /// </summary>
        public string Titulo
        {
            get
            {
                var TitOrc = this.IDPublico > 0 ? $"#{this.IDPublico} - " : "";
                string CompCliente = $"{TitOrc}{UtilString.FormataNome(this.NomeCliente)}";
                if (string.IsNullOrEmpty(CompCliente))
                    return "#Sincronizando";

                return CompCliente;
            }
        }
        /// <summary>
        /// A positive EtapaAtual looks up that stage; zero or negative falls back to the first
        /// stage. If no stage is found, Aguardando is shown.
        /// </summary>
        public string DescricaoEtapa
        {
            get
            {
                ProdutoEtapaOrcamento Etapa;
                if (this.EtapaAtual > 0)
                    Etapa = ServicoDeProduto.Instancia.GetEtapaDeOrcamento(this.EtapaAtual);
                else
                    Etapa = ServicoDeProduto.Instancia.GetPrimeiraEtapaOrcamento();

                if (Etapa != null)
                    return UtilString.FormataNome(Etapa.Descricao);

                return "Aguardando";
            }
        }
        /// <summary>
        /// These lists are not cached. Each read queries ServicoDeProduto again with both the local
        /// and remote codes, so reading one in a loop repeats the query every time.
        /// </summary>
        public List<ProdutoAssociadoOrcamento> Produtos => ServicoDeProduto.Instancia.GetProdutosDoOrcamento(this.CodigoApp, this.Codigo);
        public List<ServicoAssociadoOrcamento> Servicos => ServicoDeProduto.Instancia.GetServicosDoOrcamento(this.CodigoApp, this.Codigo);
        public List<ProdutoAssociadoCA> CustosAdicionais => ServicoDeProduto.Instancia.GetCustosAdicionaisDoOrcamento(this.CodigoApp, this.Codigo);
        public List<ProdutoOrcamentoContato> Contatos => ServicoDeProduto.Instancia.GetContatosDoOrcamento(this.CodigoApp, this.Codigo);
        public List<ProdutoOrcamentoAlteracao> Alteracoes => ServicoDeProduto.Instancia.ObtenhaAlteracoes(this, false);

        /// <summary>
        /// Splits ListaCodigoTarefa on commas and converts each piece, so 12,34 gives [12, 34].
        /// Blank or null text gives an empty list. Any piece that is not a number, including the
        /// empty piece left by a trailing comma, makes Convert.ToInt64 throw.
        /// </summary>
        public List<long> ListaConvertCodigoTarefas
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(this.ListaCodigoTarefa))
                {
                    var arrTarefas = this.ListaCodigoTarefa.Split(',');
                    var lista = new List<long>();
                    foreach (var tar in arrTarefas)
                        lista.Add(Convert.ToInt64(tar));
                    return lista;
                }
                else
                    return new List<long>();
            }
        }
        /// <summary>
        /// Uses the same stage choice as DescricaoEtapa; when no stage is found, editing is
        /// refused.
        /// </summary>
        public bool PodeEditar
        {
            get
            {
                var Etapa = this.EtapaAtual > 0 ? ServicoDeProduto.Instancia.GetEtapaDeOrcamento(this.EtapaAtual) : ServicoDeProduto.Instancia.GetPrimeiraEtapaOrcamento();
                return Etapa != null && Etapa.PodeAlterarOrcamento;
            }
        }
        /// <summary>
        /// Rereads the row by CodigoApp, returning this instance when the service finds nothing.
        /// </summary>
        public ProdutoOrcamento Reload() =>
            ServicoDeProduto.Instancia.GetOrcamento(this.CodigoApp) ?? this;

        /// <summary>
        /// A local task link wins over a local client link. For example, CodigoTarefaApp 7 and
        /// CodigoClienteApp 3 give ViaTarefa with key 7. With neither link, the context is Avulso
        /// with key 0. The budget itself is passed as OrcamentoEdit.
        /// </summary>
        public ContextoDeOrcamento Contexto
        {
            get
            {
                ContextoNovoOrcamento ContextoNovo = ContextoNovoOrcamento.None;
                int ChaveContext = 0;

                if (this.CodigoTarefaApp > 0)
                {
                    ContextoNovo = ContextoNovoOrcamento.ViaTarefa;
                    ChaveContext = this.CodigoTarefaApp;
                }
                else if (this.CodigoClienteApp > 0)
                {
                    ContextoNovo = ContextoNovoOrcamento.ViaCliente;
                    ChaveContext = this.CodigoClienteApp;
                }
                else // apenas orcamento avulso
                    ContextoNovo = ContextoNovoOrcamento.Avulso;

                return new ContextoDeOrcamento()
                {
                    Contexto = ContextoNovo,
                    OrcamentoEdit = this,
                    ChaveInterna = ChaveContext
                };
            }
        }

        /// <summary>
        /// True while the budget points to a local task that has no remote code yet, for example
        /// CodigoTarefaApp 7 with CodigoTarefa 0. Once CodigoTarefa is set, or when there is no
        /// local task, it is false.
        /// </summary>
        public bool IgnoraSync
        {
            get
            {
                if ((this.CodigoTarefaApp > 0 && this.CodigoTarefa == 0))
                    return true;

                return false;
            }
        }
        public bool Sync { get; set; }
        public bool Excluido { get; set; }
    }


    /// <summary>
    /// One change to a budget: the column that changed, the kind of change, and the item or new
    /// value it concerns in Chave, Valor or EntidadeId. GetTextoAlteracao turns these into a
    /// sentence.
    /// </summary>
    [Table("tbprodutoOrcamentoAlteracao")]
    public class ProdutoOrcamentoAlteracao
    {
        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int CodigoApp { get; set; }

        public long CodigoCliente { get; set; }
        public string NomeCliente { get; set; }
        public int CodigoOrcamentoApp { get; set; }
        public long CodigoOrcamento { get; set; }
        public long CodigoUser { get; set; }
        public string NomeUser { get; set; }
        public DateTime Data { get; set; }
        public Enumeradores.ColunaAlteracaoOrcamento ColunaAlterada { get; set; }
        public Enumeradores.TipoAlteracao TipoAlteracao { get; set; }
        public long Chave { get; set; }
        public string Valor { get; set; }
        public string Observacoes { get; set; }
        public Guid EntidadeId { get; set; }

        /// <summary>
        /// CodigoApp 0 leaves the key for SQLite to assign on insert. The Json argument is stored
        /// in Observacoes, and the date comes from UtilData.Now. P and UserReponsavel must not be
        /// null, since their members are read.
        /// </summary>
        public static ProdutoOrcamentoAlteracao Crie(ProdutoOrcamento P, Usuario UserReponsavel, Enumeradores.ColunaAlteracaoOrcamento Coluna, Enumeradores.TipoAlteracao Tipo, long Chave = 0, string Valor = "", string Json = "", Guid guidCod = default)
        {
            return new ProdutoOrcamentoAlteracao
            {
                CodigoApp = 0,
                CodigoOrcamentoApp = P.CodigoApp,
                CodigoOrcamento = P.Codigo,
                CodigoUser = UserReponsavel.Codigo,
                NomeUser = UserReponsavel.Nome,
                Data = UtilData.Now(),
                ColunaAlterada = Coluna,
                TipoAlteracao = Tipo,
                Valor = Valor,
                Chave = Chave,
                Observacoes = Json,
                EntidadeId = guidCod
            };
        }

        public string DataFormatada => UtilString.FormataData(this.Data, true, true);
        /// <summary>
        /// Changes made by the logged user read as Você; others show the author's formatted name.
        /// </summary>
        private string NomeFormatado
        {
            get
            {
                if (CodigoUser == UtilAmbiente.UserLogado.Codigo)
                    return "Você";
                else
                    return UtilString.FormataNome(NomeUser);
            }
        }
        /// <summary>
        /// Each column is routed to its own text builder. A column with no case gives an empty
        /// string. Any exception while building is handed to UtilExcessao.TrateExcessao, after
        /// which an empty string is returned.
        /// </summary>
        public string GetTextoAlteracao()
        {
            try
            {
                switch (this.ColunaAlterada)
                {

                    case Enumeradores.ColunaAlteracaoOrcamento.Desconto:
                        return this.TextoAlteracaoDesconto();
                    case Enumeradores.ColunaAlteracaoOrcamento.Observacao:
                        return this.TextoAlteracaoObs();
                    case Enumeradores.ColunaAlteracaoOrcamento.Etapa:
                        return this.TextoAlteracaoEtapa();
                    case Enumeradores.ColunaAlteracaoOrcamento.QuantidadeProduto:
                        return this.TextoQuantidadeProduto();
                    case Enumeradores.ColunaAlteracaoOrcamento.Produto:
                        return this.TextoAddOrRemoveuProduto();
                    case Enumeradores.ColunaAlteracaoOrcamento.CustoAdicional:
                        return this.TextoAddOrRemoveCustoAdicional();
                    case Enumeradores.ColunaAlteracaoOrcamento.Contato:
                        return this.TextoAlteracaoContato();
                    case Enumeradores.ColunaAlteracaoOrcamento.Cliente:
                        return this.TextoAlteracaoCliente();
                    case Enumeradores.ColunaAlteracaoOrcamento.Tarefa:
                        return this.TextoAlteracaoTarefa();
                    case Enumeradores.ColunaAlteracaoOrcamento.Servico:
                        return this.TextoAddOrRemoveServico();
                    case Enumeradores.ColunaAlteracaoOrcamento.QuantidadeServico:
                        return this.TextoQuantidadeServico();
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            return "";
        }

        private string TextoAlteracaoContato()
        {
            string ret = $"{NomeFormatado} alterou os contatos";
            return ret;
        }

        /// <summary>
        /// Chave holds the cost code. Inclusao reads adicionou, Alteracao reads alterou, and any
        /// other kind reads removeu. An unknown cost gives an empty string.
        /// </summary>
        private string TextoAddOrRemoveCustoAdicional()
        {
            var CA = ServicoDeProduto.Instancia.GetCustoAdicional(this.Chave);
            if (CA != null)
            {
                string AcaoNoCusto = this.TipoAlteracao == Enumeradores.TipoAlteracao.Inclusao ? "adicionou" : this.TipoAlteracao == Enumeradores.TipoAlteracao.Alteracao ? "alterou" : "removeu";
                string ret = $"{NomeFormatado} {AcaoNoCusto} o custo adicional: {UtilString.PrimeiraLetraMaiscula(CA.Descricao)}"; //OCULTAR VALOR
                return ret;
            }
            return "";
        }
        /// <summary>
        /// Chave holds the product code. Only Inclusao and Exclusao produce text; other kinds, or a
        /// product that is not found, give an empty string.
        /// </summary>
        private string TextoAddOrRemoveuProduto()
        {
            var Produto = ServicoDeProduto.Instancia.GetProduto(this.Chave);
            if (Produto != null)
            {
                if (this.TipoAlteracao == Enumeradores.TipoAlteracao.Inclusao)
                {
                    string ret = $"{NomeFormatado} adicionou o produto {UtilString.PrimeiraLetraMaiscula(Produto.Nome)}";
                    return ret;
                }
                else if (this.TipoAlteracao == Enumeradores.TipoAlteracao.Exclusao)
                {
                    string ret = $"{NomeFormatado} removeu o produto {UtilString.PrimeiraLetraMaiscula(Produto.Nome)}";
                    return ret;
                }
            }
            return "";
        }

        /// <summary>
        /// Services are found by EntidadeId rather than Chave; otherwise the rules match the
        /// product version.
        /// </summary>
        private string TextoAddOrRemoveServico()
        {
            var Produto = ServicoDeProduto.Instancia.GetServicoOrcamento(this.EntidadeId);
            if (Produto != null)
            {
                if (this.TipoAlteracao == Enumeradores.TipoAlteracao.Inclusao)
                {
                    string ret = $"{NomeFormatado} adicionou o serviço {UtilString.PrimeiraLetraMaiscula(Produto.Titulo)}";
                    return ret;
                }
                else if (this.TipoAlteracao == Enumeradores.TipoAlteracao.Exclusao)
                {
                    string ret = $"{NomeFormatado} removeu o serviço {UtilString.PrimeiraLetraMaiscula(Produto.Titulo)}";
                    return ret;
                }
            }
            return "";
        }

        /// <summary>
        /// Valor holds the quantity, parsed with the current culture, and text that does not parse
        /// counts as 0. The sign is dropped and the verb comes from TipoAlteracao alone. For
        /// example, Valor -2 with Exclusao reads removeu 2x followed by the product name.
        /// </summary>
        private string TextoQuantidadeProduto()
        {
            var Produto = ServicoDeProduto.Instancia.GetProduto(this.Chave);
            if (Produto != null)
            {
                decimal Qtd = 0;
                decimal.TryParse(this.Valor, out Qtd);

                string AcaoProduto = this.TipoAlteracao == Enumeradores.TipoAlteracao.Inclusao ? "adicionou" : "removeu";
                string QtdAcao = $"{Math.Abs(Qtd)}x";
                string ret = $"{NomeFormatado} {AcaoProduto} {QtdAcao} {UtilString.PrimeiraLetraMaiscula(Produto.Nome)}";
                return ret;
            }
            return "";
        }

        /// <summary>
        /// Same rules as TextoQuantidadeProduto, with the service looked up by EntidadeId.
        /// </summary>
        private string TextoQuantidadeServico()
        {
            decimal Qtd = 0;
            decimal.TryParse(this.Valor, out Qtd);

            var Servico = ServicoDeProduto.Instancia.GetServicoOrcamento(this.EntidadeId);
            if (Servico != null)
            {
                string AcaoProduto = this.TipoAlteracao == Enumeradores.TipoAlteracao.Inclusao ? "adicionou" : "removeu";
                string QtdAcao = $"{Math.Abs(Qtd)}x";
                string ret = $"{NomeFormatado} {AcaoProduto} {QtdAcao} {UtilString.PrimeiraLetraMaiscula(Servico.Titulo)}";
                return ret;
            }
            return "";
        }

        /// <summary>
        /// Chave holds the new stage's code; a stage that is not found gives an empty string.
        /// </summary>
        private string TextoAlteracaoEtapa()
        {
            var EtapaAtual = ServicoDeProduto.Instancia.GetEtapaDeOrcamento(this.Chave);
            if (EtapaAtual != null)
            {
                string ret = $"{NomeFormatado} alterou a etapa do orçamento  para {UtilString.PrimeiraLetraMaiscula(EtapaAtual.Descricao)}";
                return ret;
            }
            return "";
        }

        /// <summary>
        /// Valor holds the new note; an empty or null value means the note was cleared.
        /// </summary>
        private string TextoAlteracaoObs()
        {
            if (!string.IsNullOrEmpty(this.Valor))
                return $"{NomeFormatado} alterou a observação para: {this.Valor}";
            else
                return $"{NomeFormatado} removeu a observação";
        }

        private string TextoAlteracaoDesconto()
        {
            double DescAlterado = UtilString.ToDoubleSafe(Valor);

            if (DescAlterado > 0)
                return $"{NomeFormatado} deu um desconto de {UtilString.DoubleToMoneyBr(DescAlterado)}";
            else
                return $"{NomeFormatado} removeu o desconto";
        }

        private string TextoAlteracaoCliente()
        {
            return $"{NomeFormatado} alterou o cliente";
        }
        /// <summary>
        /// Inclusao reads associou; every other kind reads desassociou.
        /// </summary>
        private string TextoAlteracaoTarefa()
        {
            string AcaoAssTarefa = this.TipoAlteracao == Enumeradores.TipoAlteracao.Inclusao ? "associou" : "desassociou";
            return $"{NomeFormatado} {AcaoAssTarefa} uma tarefa";
        }
    }

    /// <summary>
    /// SQLite row for a contact attached to a budget by both the local and remote budget codes.
    /// </summary>
    [Table("tbProdutoOrcamentoContato")]
    public class ProdutoOrcamentoContato
    {
        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int CodigoApp { get; set; }
        public Guid Id { get; set; }
        public long Codigo { get; set; }
        public long CodigoCliente { get; set; }
        public int CodigoOrcamentoApp { get; set; }
        public long CodigoOrcamento { get; set; }
        public string NomeContato { get; set; }
        public string CargoContato { get; set; }
        public string WhatsApp { get; set; }
        public string Email { get; set; }
        public DateTime DataAdd { get; set; }

        /// <summary>
        /// Lowercased join of the four fields, so contacts that differ only in letter case share a
        /// Key. Null fields become empty, so name X with the rest null gives x___.
        /// </summary>
        public string Key => $"{NomeContato}_{CargoContato}_{WhatsApp}_{Email}".ToLower();
    }

    /// <summary>
    /// SQLite row for a product template holding only a code and a description.
    /// </summary>
    [Table("tbProdutoTemplate")]
    public class ProdutoTemplate
    {
        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int CodigoApp { get; set; }
        public long Codigo { get; set; }
        public string Descricao { get; set; }
    }
}
