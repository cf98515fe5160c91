/*
 * Adds ThumbPath to tbAnexoTarefa with an empty-string default, then copies each user's
 * CheckInManual into CheckOutManual on the row with the same Codigo. One try covers all steps, so
 * an ALTER that fails because the column exists also skips the copy, and the error goes to
 * UtilExcessao.TrateExcessao.
 */
using CydaTro.Objetos;
using System;

namespace CydaTro.ScriptsBD.Android
{
    public class Versao801
    {
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    var sql = "ALTER TABLE tbAnexoTarefa ADD COLUMN ThumbPath STRING";
                    db.Execute(sql);

                    sql = "UPDATE tbAnexoTarefa SET ThumbPath = ?";
                    db.Execute(sql, "");

                    sql = "SELECT * FROM tbUsuario";
                    var usuarios = db.Query<Usuario>(sql);
                    sql = "UPDATE tbUsuario SET CheckOutManual = ? WHERE Codigo = ?";

                    foreach (var u in usuarios)
                    {
                        db.Execute(sql, u.CheckInManual, u.Codigo);
                    }
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }
    }
}
