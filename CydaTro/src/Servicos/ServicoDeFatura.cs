using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CydaTro.Velnevia_WebService;
using CydaTro.Mapeadores;
using CydaTro.Objetos;
using CydaTro.Objetos.Fatura;
using CydaTro.Objetos.Produtos;
using CydaTro.WebServiceSoap;
using FenraVex.Objetos;

namespace CydaTro.Servicos
{
    /// <summary>
    /// Invoice service: totals and formatting of invoice items, local storage through
    /// MapeadorDeProduto, and server sends through WebServiceProduto.
    /// </summary>
    public class ServicoDeFatura
    {
        MapeadorDeTag Mapeador { get; set; }

        static ServicoDeFatura _Instancia;
        /// <summary>
        /// Lazily created shared instance, so every caller of Instancia gets the same object.
        /// </summary>
        public static ServicoDeFatura Instancia
        {
            get
            {
                if(_Instancia == null) { _Instancia = new ServicoDeFatura(); }
                return _Instancia; 
            }
        }

        /// <summary>
        /// Sums TotalByItem over products, services and extra costs. A null list is skipped, so
        /// all-null or empty input returns 0. No discount is applied here.
        /// </summary>
        public decimal GetTotalItensFatura(List<ProdutoAssociadoFatura> Itens, List<ServicoAssociadoFatura> Servicos, List<ProdutoCustoAdicional> CustosAdicionais = null)
        {
            decimal TotalFatura = 0;

            //Somar todos os itens
            if (Itens != null)
            {
                foreach (var item in Itens) { TotalFatura += item.TotalByItem; }
            }

            // Somar todos os servicos
            if (Servicos != null)
            {
                foreach (var item in Servicos) { TotalFatura += item.TotalByItem; }
            }

            // Somar todos os custos adicionais
            if (CustosAdicionais != null)
            {
                foreach (var item in CustosAdicionais) { TotalFatura += item.TotalByItem; }
            }

            return TotalFatura;
        }

        /// <summary>
        /// Only a positive total is formatted. Zero or a negative sum yields the fixed text "R$
        /// 0,00".
        /// </summary>
        public string GetTotalProdutosFaturaFormatado(List<ProdutoAssociadoFatura> Itens)
        {
            // Passing null for services limits the sum to products.
            decimal TotalFatura = GetTotalItensFatura(Itens, null);
            
            if (TotalFatura > 0)
            {
                return UtilString.DecimalToMoneyBr(TotalFatura); // utilizar mesma metodologia do custo adicional
            }

            return "R$ 0,00";
        }

        public string GetTotalServicosFaturaFormatado(List<ServicoAssociadoFatura> Itens)
        {
            // Passing null for products limits the sum to services.
            decimal TotalFatura = GetTotalItensFatura(null, Itens);

            if (TotalFatura > 0)
            {
                return UtilString.DecimalToMoneyBr(TotalFatura); // utilizar mesma metodologia do custo adicional
            }

            return "R$ 0,00";
        }

        public Task<bool> EditeRecebimentoFatura(Pagamento pagamentoAtual)
        {
            return WebServiceProduto.TaskEditeRecebimento(pagamentoAtual);
        }

        public void AtualizeRecebimentoFatura(Pagamento pagamento)
        {
            MapeadorDeProduto.Instancia.AtualizeRecebimentoFromServer(pagamento);
        }
        public List<ProdutoAssociadoFatura> GetProdutosDaFatura(int CodigoTarefaApp, Guid CodigoAbsTarefa)
        {
            return MapeadorDeProduto.Instancia.GetProdutosDaFatura(CodigoTarefaApp, CodigoAbsTarefa);
        }

        public void Excluir(Guid idFatura)
        {
            MapeadorDeProduto.Instancia.ExcluaFatura(idFatura);
        }

        public FaturaObjeto GetFatura(Guid idFatura)
        {
            return MapeadorDeProduto.Instancia.GetFatura(idFatura);
        }

        public List<ServicoAssociadoFatura> GetServicosDaFatura(int CodigoTarefaApp, Guid CodigoAbsTarefa)
        {
            return MapeadorDeProduto.Instancia.GetServicosDaFatura(CodigoTarefaApp, CodigoAbsTarefa);
        }

        public List<CustoAdicionalAssociadoFatura> GetCustosAdicionaisDaFatura(int CodigoTarefaApp, Guid CodigoAbsTarefa)
        {
            return MapeadorDeProduto.Instancia.GetCustosAdicionaisDaFatura(CodigoTarefaApp,CodigoAbsTarefa);
        }

        public void SalveFaturaFromServer(List<FaturaFull> fatura)
        {
            MapeadorDeProduto.Instancia.SalveFaturaFromServer(fatura);
        }
        public List<FaturaObjeto> GetFaturasDaTarefa(long CodigoAbsTarefa, int CodigoTarefaApp)
        {
            return MapeadorDeProduto.Instancia.GetFaturasDaTarefa(CodigoAbsTarefa, CodigoTarefaApp);
        }

        public FormaPagamentoAssociadoFatura GetFormaPagamentoFaturaAssociado(int codigoFaturaApp, Guid idFatura)
        {
            return MapeadorDeProduto.Instancia.GetFormaPagamentoDaFatura(codigoFaturaApp, idFatura);
        }

        public List<Pagamento> GetFaturaParcelamentos(Guid idFormaPagamento)
        {
            return MapeadorDeProduto.Instancia.GetFaturaParcelamentos(idFormaPagamento);
        }

        /// <summary>
        /// Same sum as GetTotalItensFatura, then the discount is applied. TipoDesconto 1 delegates
        /// to UtilString.CalcularDescontoValor. Any other value subtracts Desconto as an absolute
        /// amount: a total of 100 with Desconto 10 gives 90. The result can be negative when the
        /// discount exceeds the total.
        /// </summary>
        public double GetTotalCustosFatura(List<ProdutoAssociadoFatura> Itens, List<ServicoAssociadoFatura> Servicos, List<ProdutoCustoAdicional> CustosAdicionais = null, double Desconto = 0, int TipoDesconto = 0)
        {

            decimal TotalFatura = 0;

            //Somar todos os itens
            if (Itens != null)
            {
                foreach (var item in Itens) { TotalFatura += item.TotalByItem; }
            }

            // Somar todos os servicos
            if (Servicos != null)
            {
                foreach (var item in Servicos) { TotalFatura += item.TotalByItem; }
            }

            // Somar todos os custos adicionais
            if (CustosAdicionais != null)
            {
                foreach (var item in CustosAdicionais) { TotalFatura += item.TotalByItem; }
            }

            // Only type 1 goes through CalcularDescontoValor. Every other type value, including 0,
            // falls through to plain subtraction.
            if (TipoDesconto == 1)
            {
                return Convert.ToDouble(UtilString.CalcularDescontoValor(1, TotalFatura, Convert.ToDecimal(Desconto),
                    TipoDesconto));
            }

            // Summing stays in decimal and only the final value is converted to double before
            // subtracting.
            return Convert.ToDouble(TotalFatura) - Desconto;
        }

        /// <summary>
        /// Overload for CustoAdicionalAssociadoFatura lists. It must keep the same discount rules
        /// as the ProdutoCustoAdicional overload so both give equal totals.
        /// </summary>
        public double GetTotalCustosFatura(List<ProdutoAssociadoFatura> Itens, List<ServicoAssociadoFatura> Servicos, List<CustoAdicionalAssociadoFatura> CustosAdicionais = null, double Desconto = 0, int TipoDesconto = 0)
        {
            decimal TotalFatura = 0;

            //Somar todos os itens
            if (Itens != null)
            {
                foreach (var item in Itens) { TotalFatura += item.TotalByItem; }
            }

            // Somar todos os servicos
            if (Servicos != null)
            {
                foreach (var item in Servicos) { TotalFatura += item.TotalByItem; }
            }

            // Somar todos os custos adicionais
            if (CustosAdicionais != null)
            {
                foreach (var item in CustosAdicionais) { TotalFatura += item.TotalByItem; }
            }

            if (TipoDesconto == 1)
            {
                return Convert.ToDouble(UtilString.CalcularDescontoValor(1, TotalFatura, Convert.ToDecimal(Desconto),
                    TipoDesconto));
            }

            return Convert.ToDouble(TotalFatura) - Desconto;
        }

        /// <summary>
        /// A negative or zero total after the discount is shown as "R$ 0,00", never as a negative
        /// amount.
        /// </summary>
        public string GetTotalCustosFaturaFormatado(List<ProdutoAssociadoFatura> Itens, List<ServicoAssociadoFatura> Servicos, List<ProdutoCustoAdicional> CustosAdicionais = null, double Desconto = 0, int TipoDesconto = 0)
        {
            double totalFatura = GetTotalCustosFatura(Itens, Servicos, CustosAdicionais, Desconto, TipoDesconto);

            if (totalFatura > 0)
            {
                return UtilString.DoubleToMoneyBr(totalFatura);
            }

            return "R$ 0,00";
        }

        /// <summary>
        /// Converts the extra costs to ProdutoCustoAdicional so the total goes through the same
        /// overload as GetTotalCustosFaturaFormatado. A null list becomes an empty one and adds
        /// nothing.
        /// </summary>
        public string TotalCustosFaturaFormatado(List<ProdutoAssociadoFatura> Itens,
            List<ServicoAssociadoFatura> Servicos, List<CustoAdicionalAssociadoFatura> CustosAdicionais = null,
            double Desconto = 0, int TipoDesconto = 0)
        {
            List<ProdutoCustoAdicional> custos = new List<ProdutoCustoAdicional>();

            if (CustosAdicionais != null)
            {
                foreach (var item in CustosAdicionais)
                {
                    // DescricaoCusto maps to Descricao and ValorUnitario to Valor. The total then
                    // depends on ProdutoCustoAdicional computing TotalByItem from these fields.
                    custos.Add(new ProdutoCustoAdicional
                    {
                        Codigo = item.Codigo,
                        CodigoApp = item.CodigoApp,
                        CodigoUsuarioResponsavel = item.UsuarioResponsavelCodigo,
                        DataAdd = item.DataAdd,
                        Descricao = item.DescricaoCusto,
                        Id = item.Id,
                        Quantidade = item.Quantidade,
                        Valor = item.ValorUnitario
                    });
                }
            }

            double totalFatura = GetTotalCustosFatura(Itens, Servicos, custos, Desconto, TipoDesconto);

            if (totalFatura > 0)
            {
                return UtilString.DoubleToMoneyBr(totalFatura);
            }

            return "R$ 0,00";
        }

        /// <summary>
        /// Always returns an empty string and touches neither local storage nor the server.
        /// </summary>
        public string SalveCustosFatura(Tarefa tarefa, CustosTemporariosNovaFatura custosTemporarios, CustosTemporariosNovaFatura custosOriginais, bool SalvaServer)
        {
            return string.Empty;
        }

        /// <summary>
        /// The local save runs first and synchronously, then the server call is returned. A later
        /// server failure does not undo the local record.
        /// </summary>
        public Task<RetornoFatura> SalveFatura(FaturaObjeto fatura, List<ProdutoAssociadoFatura> Produtos, List<ServicoAssociadoFatura> Servicos,
            List<CustoAdicionalAssociadoFatura> CustosAdicionais, FormaPagamentoAssociadoFatura formaPagamento,
            int numParcelas, List<Pagamento> listaParcelamentos, List<AnexoFatura> listaAnexos,
            bool SalvaServer, bool SalvaBanquinho = true)
        {
            RetornoFatura response = new RetornoFatura
            {
                RetornoWs = true,
                MensagemRetornoWs = ""
            };

            // When SalvaBanquinho is false, nothing is written locally, and only the server call,
            // if requested, happens.
            if (SalvaBanquinho)
            {
                //Salva fatura
                MapeadorDeProduto.Instancia.SalveFatura(fatura, Produtos, Servicos, CustosAdicionais, formaPagamento,
                    listaParcelamentos, numParcelas, listaAnexos);
            }

            // Envia para o servidor
            if (SalvaServer)
            {
                // The returned task is the server's own result; the prepared success response is
                // not used on this path.
                return WebServiceProduto.TaskSalveFatura(fatura, Produtos, Servicos, CustosAdicionais, formaPagamento,
                    listaParcelamentos, numParcelas, listaAnexos);
            }

            // Faz nada e retorna sucesso
            return Task.FromResult(response);

        }

        public Task<bool> EnviarFatura(Guid idFatura, List<string> listaEmails, int statusEnvio)
        {
            return WebServiceProduto.TaskEnviarFatura(idFatura, listaEmails, statusEnvio);
        }

        /// <summary>
        /// Maps server invoices into local records. Null entries are skipped, but each non-null
        /// entry's Produtos, Servicos, Custos and FormaPagamentoFatura must be non-null or the
        /// foreach throws.
        /// </summary>
        public List<FaturaFull> FaturasAppToFaturas(List<FaturaApp> Itens)
        {
            List<FaturaFull> faturasFull = new List<FaturaFull>();

            foreach (var item in Itens)
            {
                // Local codes are set to 0 and Sync to true, so the mapped invoice counts as
                // already synchronised with the server. A null IdTarefa becomes Guid.Empty and a
                // null CodigoTarefa becomes 0.
                if (item != null)
                {
                    //Fatura
                    FaturaObjeto fatura = new FaturaObjeto
                    {
                        Id = item.Id,
                        TarefaId = item.IdTarefa ?? Guid.Empty,
                        CodigoPublico = item.CodigoPublico,
                        ClienteId = item.ClienteId,
                        ColaboradorId = item.ColaboradorId,
                        Assunto = item.Assunto,
                        CodigoCliente = item.CodigoCliente,
                        CodigoTarefa = item.CodigoTarefa ?? 0,
                        ColaboradorCodigo = item.ColaboradorCodigo,
                        DataEmissao = item.DataEmissao,
                        Desconto = item.Desconto,
                        Enviada = item.Enviada,
                        NotaInterna = item.NotaInterna,
                        Observacao = item.Observacao,
                        RodaPe = item.Rodape,
                        Status = item.Status,
                        TipoDesconto = item.TipoDesconto,
                        Sync = true,
                        CpfCnpjCliente = item.CpfCnpjCliente
                    };

                    //  Produto
                    List<ProdutoAssociadoFatura> produtos = new List<ProdutoAssociadoFatura>();
                    foreach (var i in item.Produtos)
                    {

                        // DataAdd is the time of mapping, not a server date. ValorUnitario is kept
                        // as text through ToString, so its format follows the current culture.
                        produtos.Add(new ProdutoAssociadoFatura
                        {
                            Id = i.Id,
                            CodigoApp = 0,
                            FaturaId = i.FaturaId,
                            CodigoFaturaApp = 0,
                            CodigoProdutoApp = 0,
                            NomeProduto = i.NomeProduto,
                            DescricaoProduto = "",
                            DataAdd = UtilData.Now(),
                            Quantidade = i.Quantidade,
                            ValorUnitario = i.ValorUnitario.ToString(),
                            Codigo = i.Codigo,
                            DescontoTipo = i.DescontoTipo,
                            DescontoValor = i.DescontoValor,
                            ProdutoId = i.ProdutoId
                        });
                    }
                    //  Servico
                    List<ServicoAssociadoFatura> servicos = new List<ServicoAssociadoFatura>();
                    foreach (var s in item.Servicos)
                    {
                        // Convert.ToInt32 rounds a fractional quantity to the nearest even integer
                        // on ties: 2.5 becomes 2 and 3.5 becomes 4.
                        servicos.Add(new ServicoAssociadoFatura
                        {
                            Id = s.Id,
                            CodigoApp = 0,
                            FaturaId = s.FaturaId,
                            ServicoId = s.ServicoId,
                            CodigoServicoApp = 0,
                            TituloServico = s.Descricao,
                            Quantidade = Convert.ToInt32(s.Quantidade),
                            ValorUnitario = s.ValorUnitario.ToString(),
                            DataAdd = UtilData.Now(),
                            DescontoTipo = s.DescontoTipo,
                            DescontoValor = s.DescontoValor
                        });
                    }
                    //Custos adicionais
                    // Adicionar aos custos adicionais
                    List<CustoAdicionalAssociadoFatura> custosAdicionais = new List<CustoAdicionalAssociadoFatura>();
                    foreach (var item2 in item.Custos)
                    {
                        // Server costs always get quantity 1, so the cost total equals its unit
                        // value.
                        custosAdicionais.Add(new CustoAdicionalAssociadoFatura
                        {
                            CodigoApp = 0,
                            FaturaId = item2.FaturaId,
                            CodigoFaturaApp = 0,
                            Codigo = item2.Codigo,
                            CustoAdicionalId = item2.CustoAdicionalId,
                            Id = item2.Id,
                            Quantidade = 1,
                            ValorUnitario = item2.ValorUnitario.ToString()
                        });
                    }

                    // Forma Pagamento
                    List<FormaPagamentoAssociadoFatura> formaPagamentoFatura = new List<FormaPagamentoAssociadoFatura>();
                    // Parcelas
                    List<Pagamento> parcelas = new List<Pagamento>();

                    foreach (var form in item.FormaPagamentoFatura)
                    {
                        formaPagamentoFatura.Add(new FormaPagamentoAssociadoFatura
                        {
                            CodigoInterno = 0,
                            FaturaId = form.FaturaId,
                            CodigoFaturaApp = 0,
                            Descricao = form.Descricao,
                            FormaPagamentoId = form.FormaPagamentoId,
                            Id = form.Id,
                            NumParcelas = form.Condicoes
                        });

                        // Installments from every payment method are gathered into one list.
                        // QuantidadeParcela is the installment count of that method: 3 receipts
                        // give 3 on each.
                        foreach (var parceiro in form.ListaRecebimentos)
                        {
                            parcelas.Add(new Pagamento
                            {
                                CodigoInternoFormaPagamento = 0,
                                DataRecebimento = parceiro.DataRecebimento,
                                DataVencimento = parceiro.DataVencimento,
                                FaturaFormaPagamentoId = parceiro.FormaPagamentoId,
                                Id = parceiro.Id,
                                NumeroParcela = parceiro.NumeroParcela,
                                ObservacaoPagamento = parceiro.ObservacaoPagamento,
                                QuantidadeParcela = form.ListaRecebimentos.Length,
                                Recebido = parceiro.Recebido,
                                StatusPagamento = parceiro.StatusPagamento,
                                ValorPagamento = parceiro.ValorPagamento,
                                ValorPagamentoRecebido = parceiro.ValorPagamentoRecebido,
                                Acrescimo = parceiro.Acrescimo,
                                Desconto = parceiro.Desconto
                            });
                        }
                    }

                    // Only the first payment method is kept, although the installments of all
                    // methods stay in the list. With no method it is null.
                    faturasFull.Add(new FaturaFull(fatura, produtos, servicos, custosAdicionais, formaPagamentoFatura.FirstOrDefault(), parcelas));
                }
            }
            return faturasFull;
        }

        public void AtualizeFaturaSalvoServidor(int CodigoApp, Guid IdFormaPagamento, Guid IdFatura, long CodigoPublico, FaturaRecebimentosApp[] Recebimentos)
        {
            MapeadorDeProduto.Instancia.AtualizeFaturaSalvoServidor(CodigoApp, IdFormaPagamento, IdFatura, CodigoPublico, Recebimentos);
        }

        public void AtualizeStatusFatura(Guid idFatura, int statusFatura)
        {
            MapeadorDeProduto.Instancia.AtualizeStatusFatura(idFatura, statusFatura);
        }

        public AnexoFatura ObtenhaAnexoFatura(int CodigoInternoFatura)
        {
            return MapeadorDeProduto.Instancia.ObtenhaAnexoFatura(CodigoInternoFatura);
        }

        public int SalveAnexo(AnexoFatura A)
        {
            return MapeadorDeProduto.Instancia.SalveAnexoFatura(A);
        }

        public List<AnexoFatura> ObtenhaAnexos(int CodigoFaturaInterno)
        {
            return MapeadorDeProduto.Instancia.ObtenhaAnexosFatura(CodigoFaturaInterno);
        }

        public FormaPagamento GetFormaPagamentoFatura(Guid idFormaPagamento)
        {
            return MapeadorDeProduto.Instancia.GetFormaPagamento(idFormaPagamento);
        }

        public FormaPagamento SalveFormaPagamentoFatura(FormaPagamento formaPagamento)
        {
            return MapeadorDeProduto.Instancia.SalveFormaPagamento(formaPagamento);
        }

        public void ExcluaFormaPagamentoFatura(Guid idFormaPagamento)
        {
            MapeadorDeProduto.Instancia.ExcluaFormaPagamento(idFormaPagamento);
        }

        public List<FormaPagamento> GetFormasPagamento()
        {
            return MapeadorDeProduto.Instancia.GetFormasPagamento();
        }

        public List<FormaPagamento> ObtenhaFormasPagamentoFiltro(int indexInicio, int count, string filtro = "",
            bool ParaAberturaDeTarefa = false, string CodigoUserIn = "",bool AddUserLogado = false)
        {
            return MapeadorDeProduto.Instancia.ObtenhaFormasPagamentoFiltro(indexInicio, count, filtro,
                ParaAberturaDeTarefa, CodigoUserIn,AddUserLogado);
        }
    }
}
