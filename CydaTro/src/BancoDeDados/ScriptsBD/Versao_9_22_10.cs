using System;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao_9_22_10
    {
        /// <summary>
        /// Adiciona campo para armazenar se será permitido ou não o cadastro de CPNJ duplicado
        /// </summary>
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    // Existing environments get the DEFAULT, so duplicate CPF or CNPJ is allowed
                    // after the upgrade.
                    db.Execute("ALTER TABLE tbAmbiente ADD COLUMN PermiteCpfCnpjDuplicado BOOLEAN DEFAULT TRUE");

                }
            }
            catch (Exception)
            {

            }
        }
    }
}
