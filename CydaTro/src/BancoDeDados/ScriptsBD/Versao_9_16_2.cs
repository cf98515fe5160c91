/*
 * Deletes synced quotes and any child rows not tied to an unsynced quote, reads the remaining
 * quotes into memory, runs the schema changes in childrenUpdate, then saves each quote again
 * through ServicoDeProduto. The read comes before childrenUpdate because that method drops and
 * recreates tbProdutoAssociadoOrcamento. Errors outside the inner try go to UtilExcessao.
 */
using CydaTro.BancoDeDados;
using CydaTro.Objetos;
using CydaTro.Objetos.Produtos;
using System;
using System.Linq;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao_9_16_2
    {
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    // These four deletes keep a child row only if a tbprodutoorcamento row with
                    // Codigo equal to its CodigoOrcamento has Sync 0; children of synced or
                    // missing quotes are removed.
                    db.Execute("DELETE FROM tbProdutoOrcamentoContato WHERE NOT Exists (SELECT 1 FROM tbprodutoorcamento WHERE Codigo = CodigoOrcamento AND Sync = 0)");
                    db.Execute("DELETE FROM tbProdutoAssociadoCA WHERE NOT Exists (SELECT 1 FROM tbprodutoorcamento WHERE Codigo = CodigoOrcamento AND Sync = 0)");
                    db.Execute("DELETE FROM tbprodutoassociadoorcamento WHERE NOT Exists (SELECT 1 FROM tbprodutoorcamento WHERE Codigo = CodigoOrcamento AND Sync = 0)");
                    db.Execute("DELETE FROM tbProdutoOrcamentoAlteracao WHERE NOT Exists (SELECT 1 FROM tbprodutoorcamento WHERE Codigo = CodigoOrcamento AND Sync = 0)");
                    // Removes the synced quotes themselves, whose children the deletes above
                    // already cleared.
                    db.Execute("DELETE from tbprodutoorcamento WHERE Sync = 1");

                    var orcamentosQueAindaoForamSincronizados = Servicos.ServicoDeProduto.Instancia.GetAllOrcamentos();

                    // Any ALTER that throws inside here is reported, and the pending quotes are
                    // still saved again.
                    try
                    {
                        childrenUpdate(db);
                    }
                    catch (Exception ex)
                    {
                        UtilExcessao.TrateExcessao(ex);
                    }

                    // Saving happens after childrenUpdate, so the quotes are written against the
                    // changed schema, including the recreated tbProdutoAssociadoOrcamento.
                    foreach (var orcamento in orcamentosQueAindaoForamSincronizados)
                    {
                        Servicos.ServicoDeProduto.Instancia.SalveOrcamento(orcamento, orcamento.Produtos, orcamento.Servicos, orcamento.CustosAdicionais, orcamento.Contatos, orcamento.Alteracoes, true);
                    }
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }

        /// <summary>
        /// Has no catch of its own: the first statement that throws ends it, so an existing
        /// TokenNovaArquitetura column, for example, skips every change below.
        /// </summary>
        private static void childrenUpdate(AppDb db)
        {

            db.Execute("ALTER TABLE tbUsuario ADD COLUMN TokenNovaArquitetura VARCHAR");
            db.Execute("ALTER TABLE tbUsuario ADD COLUMN DataExpiracaoToken DATETIME");
            db.Execute("ALTER TABLE tbUsuario ADD COLUMN EhPrimeiroAcesso BOOLEAN");
            db.Execute("ALTER TABLE tbAmbiente ADD COLUMN SincronizouServicosOrcamento BOOLEAN");

            db.Execute("ALTER TABLE tbProduto ADD COLUMN Id VARCHAR");
            db.Execute("ALTER TABLE tbProdutoOrcamento ADD COLUMN Id VARCHAR");
            db.Execute("ALTER TABLE tbProdutoOrcamento ADD COLUMN TipoDesconto INTEGER");
            db.Execute("ALTER TABLE tbProdutoOrcamento ADD COLUMN ListaCodigoTarefa VARCHAR");

            // Dropping discards every row of the table; CreateTable rebuilds it from the
            // ProdutoAssociadoOrcamento class mapping.
            db.Execute("DROP TABLE tbProdutoAssociadoOrcamento");
            db.CreateTable<ProdutoAssociadoOrcamento>();


            db.Execute("ALTER TABLE tbProdutoAssociadoCA ADD COLUMN Id VARCHAR");
            db.Execute("ALTER TABLE tbProdutoCustoAdicional ADD COLUMN Id VARCHAR");
            db.Execute("ALTER TABLE tbProdutoOrcamentoContato ADD COLUMN CodigoCliente LONG");

            db.Execute("ALTER TABLE tbContatoCliente ADD COLUMN Id VARCHAR");

            db.Execute("ALTER TABLE tbUsuario ADD COLUMN PodeVisualizarPrecosProdutosServicos BOOLEAN");
            db.Execute("ALTER TABLE tbprodutoOrcamentoAlteracao ADD COLUMN EntidadeId VARCHAR");

            // Both updates touch every row: users get PodeVisualizarPrecosProdutosServicos true,
            // and tbAmbiente rows get SincronizouOrcamentos false.
            db.Execute("UPDATE tbUsuario SET PodeVisualizarPrecosProdutosServicos = ?", true);
            db.Execute("UPDATE tbAmbiente SET SincronizouOrcamentos = ?", false);          
        }
    }
}
