using System;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao_9_22_17
    {
        /// <summary>
        /// Adiciona campo para armazenar a data de expiração do envio foto. 
        /// </summary>
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    // If the first ALTER fails, the attachment column is not added either.
                    db.Execute("ALTER TABLE tbResposta ADD COLUMN DataExpiracaoEnviando DATETIME");
                    db.Execute("ALTER TABLE tbAnexoTarefa ADD COLUMN DataExpiracaoEnviando DATETIME");
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
