/*
 * Adds the nullable CodigoTicket column to tbTarefa; a failing ALTER, such as on an existing
 * column, is passed to UtilExcessao.
 */
using CydaTro.BancoDeDados;
using System;

namespace CydaTro.BancoDeDados
{
    //CODIGOTICKET
    public class Versao910
    {
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("ALTER TABLE tbTarefa ADD COLUMN CodigoTicket LONG");
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }
    }
}
