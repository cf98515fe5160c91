/*
 * Adds CodigoExterno to tbTarefa, disposes the connection, then calls CarregueTodasTarefasAsync on
 * one of two web service classes; any exception is ignored.
 */
using CydaTro.BancoDeDados;
using CydaTro.Objetos;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao_9_20_06
    {
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("ALTER TABLE tbTarefa ADD COLUMN CodigoExterno varchar");
                }

                // ehOnPremise picks the REST class; otherwise the SOAP class is used. A throwing
                // ALTER skips this call.
                if (UtilAmbiente.ehOnPremise)
                    WebserviceRest.WebServiceTarefa.CarregueTodasTarefasAsync();
                else
                    WebServiceSoap.WebServiceTarefa.CarregueTodasTarefasAsync();
            }
            catch
            {
            }
        }
    }
}
