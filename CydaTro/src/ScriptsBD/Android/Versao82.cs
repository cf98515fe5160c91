/*
 * Adds PodeAlterarPontoBase to tbUsuario and two columns to tbAuditoriaApp, and gives existing
 * rows true, false and true in their place of NULL. One try covers all six statements, so if an
 * ALTER fails, for instance because its column already exists, nothing after it runs and the
 * exception goes to UtilExcessao.TrateExcessao.
 */
using CydaTro.Servicos;
using System;

namespace CydaTro.ScriptsBD.Android
{
    public class Versao82
    {
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    var sql = "ALTER TABLE tbUsuario ADD COLUMN PodeAlterarPontoBase BOOLEAN";
                    db.Execute(sql);
                    sql = "UPDATE tbUsuario SET PodeAlterarPontoBase = ?";
                    db.Execute(sql, true);

                    sql = "ALTER TABLE tbAuditoriaApp ADD COLUMN EconomiaDeBateria BOOLEAN";
                    db.Execute(sql);
                    sql = "UPDATE tbAuditoriaApp SET EconomiaDeBateria = ?";
                    db.Execute(sql, false);

                    sql = "ALTER TABLE tbAuditoriaApp ADD COLUMN DadosMoveisHabilitadoBackGround BOOLEAN";
                    db.Execute(sql);
                    sql = "UPDATE tbAuditoriaApp SET DadosMoveisHabilitadoBackGround = ?";
                    db.Execute(sql, true);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }
    }
}
