/*
 * Builds the web-service parameter for a quote. FromOrcamento copies the quote header and its
 * product, extra-cost and contact lists into an OrcamentoApp, then serializes it with Json.NET
 * into OrcamentoJson. The outer object only adds the key and user code taken from the logged-in
 * user.
 */
using CydaTro.Objetos.Produtos;
using CydaTro.ObjetosJSON.Produtos;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace CydaTro.ParametrosWs
{
    public class ParamWsOrcamento
    {
        /// <summary>
        /// Construtor que carrega chaves do usuário logado
        /// </summary>
        public ParamWsOrcamento()
        {
            // These values are read at construction, so a user must be logged in before any
            // instance, including the one FromOrcamento returns, is created.
            AppKey = "YOUR_APP_KEY";
            CodigoUser = UtilAmbiente.UserLogado.Codigo;
        }

        #region Propriedades

        // Chave fixa
        public string AppKey { get; set; }

        //Chave de identificação do usuario
        public long CodigoUser { get; set; }

        /// <summary>
        /// Orcamento serializado em Json
        /// </summary>
        public string OrcamentoJson { get; set; }

        #endregion

        #region Métodos Estáticos

        /// <summary>
        /// None of the three lists may be null, because iterating a null list throws; empty lists
        /// become empty arrays in the JSON.
        /// </summary>
        public static ParamWsOrcamento FromOrcamento(ProdutoOrcamento Orcamento, List<ProdutoAssociadoOrcamento> Produtos, List<ProdutoAssociadoCA> CustosAdicionais, List<ProdutoOrcamentoContato> Contatos)
        {
            // Orcamento.CodigoUser goes inside the JSON, separate from the envelope's CodigoUser.
            // The date is converted with UtilData.DateToDateApi.
            OrcamentoApp appOrcamento = new OrcamentoApp()
            {
                CodigoOrcamento = Orcamento.Codigo,
                CodigoCliente = Orcamento.CodigoCliente,
                CodigoTarefa = Orcamento.CodigoTarefa,
                CodigoUser = Orcamento.CodigoUser,
                Data = UtilData.DateToDateApi(Orcamento.Data),
                Desconto = Orcamento.Desconto,
                EtapaAtual = Orcamento.EtapaAtual,
                NomeCliente = Orcamento.NomeCliente,
                Observacao = Orcamento.Observacao,
                EmailsPosSave = Orcamento.EmailsPosSave,
                Contatos = new List<ContatoNoOrcamentoApp>(),
                Custos = new List<CustoAdiconalNoOrcamentoApp>(),
                Produtos = new List<ProdutoNoOrcamentoApp>()

            };
            // Items are copied in list order, keeping only the fields the payload carries.
            foreach (ProdutoAssociadoOrcamento Prod in Produtos)
            {
                appOrcamento.Produtos.Add(new ProdutoNoOrcamentoApp
                {
                    CodigoProduto = Prod.CodigoProduto,
                    NomeProduto = Prod.NomeProduto,
                    Quantidade = Prod.Quantidade,
                    ValorUnitario = Prod.ValorUnitario
                });
            }
            foreach (ProdutoAssociadoCA Custo  in CustosAdicionais)
            {
                appOrcamento.Custos.Add(new CustoAdiconalNoOrcamentoApp
                {
                    CodigoCusto = Custo.CodigoCusto,
                    DescricaoCusto = Custo.DescricaoCusto,
                    Valor = Custo.Valor
                });
            }
            foreach (ProdutoOrcamentoContato Contato in Contatos)
            {
                appOrcamento.Contatos.Add(new ContatoNoOrcamentoApp
                {
                    Codigo = Contato.Codigo,
                    CargoContato = Contato.CargoContato,
                    Email = Contato.Email,
                    NomeContato = Contato.NomeContato,
                    WhatsApp = Contato.WhatsApp
                });
            }


            // The parameterless constructor runs first, so AppKey and CodigoUser are filled before
            // OrcamentoJson is set.
            return new ParamWsOrcamento
            {
                OrcamentoJson = JsonConvert.SerializeObject(appOrcamento)
            };

        }

        #endregion
    }
}
