/*
 * Persists groups in tbGrupo, their memberships in tbUsuarioGrupo, their messages in
 * tbMensagemGrupo and per-message statuses in tbStatusMsgGrp. Saving replaces a group and its
 * member list wholesale. Removal deletes rows by hand, from statuses to messages to the group row.
 * The remaining methods change single columns, page through groups by latest message date, or list
 * a group's users. Each call opens its own AppDb, and failures are logged through TrateExcessao
 * and rethrown, except in ObtenhaGrupo, which returns null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CydaTro.Objetos;

namespace CydaTro.Mapeadores
{
    public class MapeadorDeGrupo
    {
        public void SalveGrupo(Grupo G, List<UsuarioGrupo> Users)
        {
            using (AppDb AppDb = new AppDb())
            {
                try
                {
                    // Deleting the group row and all its memberships before inserting means saving
                    // the same Codigo again does not duplicate rows. Users then becomes the
                    // complete member list.
                    string SQLDelete1 = "DELETE FROM tbGrupo WHERE Codigo = ?";
                    string SQLDelete2 = "DELETE FROM tbUsuarioGrupo WHERE CodigoGrupo = ?";

                    AppDb.Execute(SQLDelete1, new object[] { G.Codigo });
                    AppDb.Execute(SQLDelete2, new object[] { G.Codigo });

                    AppDb.Insert(G);

                    // An empty Users leaves the group with no members. A null Users throws after
                    // the deletes and the group insert have already run.
                    foreach (UsuarioGrupo UsuarioSelecionado in Users)
                    {
                        AppDb.Insert(UsuarioSelecionado);
                    }
                }
                catch (Exception ex)
                {
                    UtilExcessao.TrateExcessao(ex, false);
                    throw;
                }
            }
        }

        public Grupo ObtenhaGrupo(long Codigo)
        {
            try
            {
                string SQL = "SELECT * FROM tbGrupo WHERE Codigo = ?";

                using (AppDb AppDb = new AppDb())
                {
                    // Returns the first matching row. Falls through to null when none matches or
                    // the query fails.
                    foreach (Grupo G in AppDb.Query<Grupo>(SQL, new object[] { Codigo }))
                    {
                        return G;
                    }
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            return null;
        }

        public void RemovaGrupo(long CodigoGrupo)
        {
            using (AppDb AppDb = new AppDb())
            {
                try
                {
                    StringBuilder SQL = new StringBuilder();

                    // Statuses go first because the subquery finds them through the group's rows
                    // in tbMensagemGrupo. Deleting the messages first would leave these statuses
                    // unreachable by this query.
                    SQL.AppendLine("DELETE FROM tbStatusMsgGrp");
                    SQL.AppendLine("WHERE CodigoMensagem IN (");
                    SQL.AppendLine("                         SELECT CodigoAbs");
                    SQL.AppendLine("                         FROM tbMensagemGrupo");
                    SQL.AppendLine("                         WHERE CodigoGrupo = ?)");

                    AppDb.Execute(SQL.ToString(), new object[] { CodigoGrupo });

                    string SQLDelete = "";

                    SQLDelete = "DELETE FROM tbMensagemGrupo WHERE CodigoGrupo = ?";
                    AppDb.Execute(SQLDelete, new object[] { CodigoGrupo });

                    SQLDelete = "";
                    SQLDelete = "DELETE FROM tbGrupo WHERE Codigo = ?";
                    AppDb.Execute(SQLDelete, new object[] { CodigoGrupo });
                }
                catch (Exception ex)
                {
                    UtilExcessao.TrateExcessao(ex, false);
                    throw;
                }
            }
        }

        public void RemovaUsuarioDoGrupo(int CodigoGrupo, int CodigoUsuario)
        {
            try
            {
                using (AppDb AppDb = new AppDb())
                {
                    // Both codes must match, so only that one membership row is removed.
                    string SQLDelete = "DELETE FROM tbUsuarioGrupo WHERE CodigoGrupo = ? AND CodigoUsuario = ?";

                    AppDb.Execute(SQLDelete, new object[] { CodigoGrupo, CodigoUsuario });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        public void AltereFotoDoGrupo(int CodigoGrupo, string NovaFoto)
        {
            try
            {
                using (AppDb AppDb = new AppDb())
                {
                    string SQL = "UPDATE tbGrupo SET Foto64 = ? WHERE Codigo = ?";

                    AppDb.Execute(SQL, new object[] { NovaFoto, CodigoGrupo });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        public void AltereNomeDoGrupo(int CodigoGrupo, string NovoNome)
        {
            try
            {
                using (AppDb AppDb = new AppDb())
                {
                    string SQL = "UPDATE tbGrupo SET Descricao = ? WHERE Codigo = ?";

                    AppDb.Execute(SQL, new object[] { NovoNome, CodigoGrupo });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        public void AtualizeDataUltimaMensagem(long CodigoGrupo, DateTime Data)
        {
            try
            {
                string SQL = "UPDATE tbGrupo SET DataUltimaMsg = ? WHERE Codigo = ?";

                using (AppDb AppDb = new AppDb())
                {
                    AppDb.Execute(SQL, new object[] { Data, CodigoGrupo });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        public List<Grupo> ObtenhaGrupos(int indexInicio, int count, string filtro = "")
        {
            try
            {
                StringBuilder SQL = new StringBuilder();
                List<object> Parametros = new List<object>();

                SQL.AppendLine("SELECT * FROM tbGrupo");

                // A null, empty or whitespace filter adds no WHERE clause and leaves the parameter
                // array empty. Otherwise the filter is wrapped in % for a substring match.
                if (!string.IsNullOrWhiteSpace(filtro))
                {
                    SQL.AppendLine(" WHERE Descricao LIKE ?");
                    Parametros.Add("%" + filtro + "%");
                }
                // count and indexInicio are formatted into the SQL as integers. For example,
                // indexInicio 20 and count 10 give LIMIT 10 OFFSET 20, which is the 21st to 30th
                // groups by most recent message.
                SQL.AppendLine(string.Format(" ORDER BY DataUltimaMsg DESC LIMIT {0} OFFSET {1}", count, indexInicio));

                using (AppDb AppDb = new AppDb())
                {
                    return AppDb.Query<Grupo>(SQL.ToString(), Parametros.ToArray());
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        public List<Usuario> ObtenhaUsersDoGrupo(long CodigoGrupo)
        {
            try
            {
                StringBuilder SQL = new StringBuilder();

                SQL.AppendLine("SELECT * FROM tbUsuario");
                SQL.AppendLine("WHERE Codigo in (");
                SQL.AppendLine("                 SELECT CodigoUsuario");
                SQL.AppendLine("                 FROM  tbUsuarioGrupo");
                SQL.AppendLine("                 WHERE CodigoGrupo = ?");
                // The Inativo = false condition sits inside the subquery, next to the group
                // filter.
                SQL.AppendLine("                 AND Inativo = ?)");

                using (AppDb AppDb = new AppDb())
                {
                    return AppDb.Query<Usuario>(SQL.ToString(), new object[] { CodigoGrupo, false });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }
    }
}
