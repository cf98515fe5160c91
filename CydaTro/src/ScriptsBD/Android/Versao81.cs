/*
 * Upgrades the schema and then writes every mapped row back. CrieColunas adds columns to four
 * tables and sets a default only where its own ALTERs succeeded. UpdateColunasDateTime then reads
 * each table listed in sqlite_master and saves every row again through sqlite-net's Update. The
 * order matters, because rows are rewritten only after the new columns exist. Execute logs each
 * failing statement in CrieColunas, while an error on a single table during the rewrite is dropped
 * and the loop moves on.
 */
using CydaTro.Objetos;
using SQLite;
using System;

namespace CydaTro.ScriptsBD.Android
{
    public class Versao81
    {
        public static void Converta()
        {
            try
            {
                CrieColunas();
                UpdateColunasDateTime();
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }

        /// <summary>
        /// Rewrites only tables whose TableMapping has an auto-increment primary key, since Update
        /// finds each row by its primary key. A table that throws while it is mapped, read or
        /// updated is skipped by the empty catch.
        /// </summary>
        public static void UpdateColunasDateTime()
        {
            using (var db = new AppDb())
            {
                // Lists every table in the database file by name.
                var sql = "SELECT name FROM sqlite_master WHERE type = 'table'";

                var tabelas = db.Query<TabelaApp>(sql);

                foreach (var tabela in tabelas)
                {
                    try
                    {
                        var tableMapping = new TableMapping(tabela.Tipo);

                        if (tableMapping.HasAutoIncPK)
                        {
                            sql = string.Format("SELECT * FROM {0}", tabela.name);

                            // Query with a TableMapping returns objects of the mapped type, and
                            // Update writes each one back in its own statement.
                            var objetos = db.Query(tableMapping, sql);

                            foreach (var o in objetos)
                            {
                                db.Update(o);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// A failing statement is logged and the later columns still run. A default is set only
        /// when its columns were added here, so a rerun keeps the stored values.
        /// </summary>
        private static void CrieColunas()
        {
            try
            {
                using (var db = new AppDb())
                {
                    var sql = "ALTER TABLE tbAmbiente ADD COLUMN SincronizouIDPushNotification BOOLEAN";
                    // adicionou starts from the first ALTER and is ANDed with the next two, so the
                    // defaults run only if all three columns were added here. For example, if the
                    // second ALTER fails, adicionou becomes false and the stored values stay.
                    bool adicionou = Execute(db, sql);

                    sql = "ALTER TABLE tbAmbiente ADD COLUMN IDPushNotification STRING";
                    adicionou &= Execute(db, sql);

                    sql = "ALTER TABLE tbAmbiente ADD COLUMN TokenPushNotification STRING";
                    adicionou &= Execute(db, sql);

                    sql = "UPDATE tbAmbiente SET SincronizouIDPushNotification = ?, IDPushNotification = ?, TokenPushNotification = ?";
                    if (adicionou)
                        Execute(db, sql, false, "", "");

                    sql = "ALTER TABLE tbUsuario ADD COLUMN AwsARN STRING";
                    adicionou = Execute(db, sql);

                    sql = "ALTER TABLE tbUsuario ADD COLUMN ModoEconomiaGpsIos INTEGER";
                    adicionou &= Execute(db, sql);

                    sql = "UPDATE tbUsuario SET AwsARN = ?, ModoEconomiaGpsIos = ?";
                    if (adicionou)
                        Execute(db, sql, "", 0);

                    sql = "ALTER TABLE tbCliente ADD COLUMN CodigoGrupoEscolhido LONG";
                    adicionou = Execute(db, sql);

                    sql = "UPDATE tbCliente SET CodigoGrupoEscolhido = ?";
                    if (adicionou)
                        Execute(db, sql, 0);

                    sql = "ALTER TABLE tbUsuario ADD COLUMN IndisponivelParaExecutarTarefas BOOLEAN";
                    // Kept in its own flag because adicionou is reused for the tbAmbiente column
                    // before this user default runs.
                    bool adicionouUsuario = Execute(db, sql);

                    sql = "ALTER TABLE tbAmbiente ADD COLUMN BloqueiaAberturaTarefaMesmoHorario BOOLEAN";
                    adicionou = Execute(db, sql);

                    sql = "UPDATE tbUsuario SET IndisponivelParaExecutarTarefas = ?";
                    if (adicionouUsuario)
                        Execute(db, sql, false);

                    sql = "UPDATE tbAmbiente SET BloqueiaAberturaTarefaMesmoHorario = ?";
                    if (adicionou)
                        Execute(db, sql, false);

                    sql = "ALTER TABLE tbGps ADD COLUMN DistanciaUltimaPosicao DOUBLE";
                    adicionou = Execute(db, sql);

                    sql = "UPDATE tbGps SET DistanciaUltimaPosicao = ?";
                    // A failed default UPDATE is logged by Execute, and its false result is
                    // ignored here.
                    if (adicionou)
                        Execute(db, sql, 0);

                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs one statement and returns true if it ran, or false after logging the exception.
        /// Because it returns false and doesn't throw, CrieColunas can carry on with the next
        /// column.
        /// </summary>
        private static bool Execute(AppDb db, string sql, params object[] args)
        {
            try
            {
                db.Execute(sql, args);
                return true;
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                return false;
            }
        }
    }
}
