/*
 * Adds TipoDesconto and Desconto to tbTarefa, creates tables from the ProdutoAssociadoTarefa,
 * ServicoAssociadoTarefa and CustoAdicionalAssociadoTarefa mappings, then calls
 * CarregueTodasTarefasAsync; all exceptions are ignored.
 */
using CydaTro.BancoDeDados;
using CydaTro.Objetos;
using CydaTro.Objetos.Produtos;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao_9_20_08_ValoresNaTarefa
    {
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("ALTER TABLE tbTarefa ADD COLUMN TipoDesconto INTEGER");
                    db.Execute("ALTER TABLE tbTarefa ADD COLUMN Desconto DECIMAL");
                    db.CreateTable<ProdutoAssociadoTarefa>();
                    db.CreateTable<ServicoAssociadoTarefa>();
                    db.CreateTable<CustoAdicionalAssociadoTarefa>();

                    // Reached only if both ALTERs and all three table creations succeed;
                    // ehOnPremise selects the REST class, otherwise the SOAP one. This runs while
                    // the connection is still open.
                    if (UtilAmbiente.ehOnPremise)
                        WebserviceRest.WebServiceTarefa.CarregueTodasTarefasAsync();
                    else
                        WebServiceSoap.WebServiceTarefa.CarregueTodasTarefasAsync();
                }
            }
            catch
            {
            }
        }
    }
}
