using System;
using CydaTro.BancoDeDados;
using CydaTro.Objetos;

namespace CydaTro.BancoDeDados
{
    public class Versao_9_12_3
    {
        /// <summary>
        /// Adicionado suporte aos campos GUID e Código de Acesso na tarefa
        /// </summary>
        public static void Converta()
        {
            try
            {

                using (var db = new AppDb())
                {
                    // Both columns share one try block, so if the first ALTER fails the second
                    // never runs.
                    db.Execute("ALTER TABLE tbTarefa ADD COLUMN Guid STRING");
                    db.Execute("ALTER TABLE tbTarefa ADD COLUMN ChaveAcesso STRING");
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }
    }
}
