/*
 * Stores and reads Tag records in table tbTag through AppDb, opening a new AppDb for each call. A
 * save deletes any row with the tag's Codigo and then inserts the tag, so saving works as a
 * replace keyed by Codigo. Reads return either one tag by code or a filtered list. Deletion also
 * clears the tag's rows in tbAssociacaoTagTarefa. Every method passes any exception to
 * UtilExcessao.TrateExcessao and then rethrows it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CydaTro.Objetos;
namespace CydaTro.Mapeadores
{
    public class MapeadorDeTag
    {
        public void SalveTagsFromServer(List<Tag> Tags)
        {
            var SQLDEL = "DELETE FROM tbTag WHERE Codigo = ?";

            using (var appDb = new AppDb())
            {
                try
                {
                    foreach (var T in Tags)
                    {
                        // The delete before each insert keeps a second row with the same Codigo
                        // from being created when a tag from the server already exists locally.
                        appDb.Execute(SQLDEL, T.Codigo);

                        appDb.Insert(T);
                    }
                }
                catch (Exception ex)
                {
                    UtilExcessao.TrateExcessao(ex);
                    // A bare throw rethrows the same exception after it is handled, keeping its
                    // original stack trace for the caller.
                    throw;
                }
            }
        }

        public Tag ObtenhaTag(long Codigo)
        {
            try
            {
                var SQL = "SELECT * FROM tbTag WHERE Codigo = ?";

                using (var appDb = new AppDb())
                {
                    // Returns on the first matching row; if no row matches, the loop ends and the
                    // method returns null.
                    foreach (var T in appDb.Query<Tag>(SQL, Codigo))
                        return T;
                }
                return null;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public List<Tag> ObtenhaTagsEscolha(string Descricao)
        {
            try
            {
                var pars = new List<Object>();
                var sb = new StringBuilder();
                sb.AppendLine("SELECT *");
                sb.AppendLine("FROM tbTag");
                // The always-true condition lets the optional filter below start with AND whether
                // or not it is added.
                sb.AppendLine("WHERE 1=1");
                if (!string.IsNullOrEmpty(Descricao))
                {
                    sb.AppendLine(string.Format("AND {0}", UtilString.FiltroLike("Descricao", Descricao)));
                    // Descricao is added to the parameters only when its clause is added, so the
                    // parameter list follows the filter.
                    pars.Add(Descricao);
                }

                // The newest codes come first, capped at 50 rows.
                sb.AppendLine("ORDER BY Codigo desc");
                sb.AppendLine("LIMIT 50");

                using (var appDb = new AppDb())
                {
                    return appDb.Query<Tag>(sb.ToString(), pars.ToArray());
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public void AtualizeTag(Tag T)
        {
            // An update uses the same delete-then-insert path as a new tag.
            SalveNovaTag(T);
        }

        public void SalveNovaTag(Tag T)
        {
            var SQLDEL = "DELETE FROM tbTag WHERE Codigo = ?";

            using (var appDb = new AppDb())
            {
                try
                {
                    appDb.Execute(SQLDEL, T.Codigo);
                    appDb.Insert(T);
                }
                catch (Exception ex)
                {
                    UtilExcessao.TrateExcessao(ex);
                    throw;
                }
            }
        }

        public void DeleteTag(long CodigoTag)
        {
            using (var appDb = new AppDb())
            {
                try
                {
                    // Association rows go first, so none are left pointing to a tag code that has
                    // already been removed.
                    var SQLDEL = "DELETE FROM tbAssociacaoTagTarefa WHERE CodigoTag = ?";
                    appDb.Execute(SQLDEL, CodigoTag);

                    SQLDEL = "DELETE FROM tbTag WHERE Codigo = ?";
                    appDb.Execute(SQLDEL, CodigoTag);
                }
                catch (Exception ex)
                {
                    UtilExcessao.TrateExcessao(ex);
                    throw;
                }
            }
        }
    }
}
