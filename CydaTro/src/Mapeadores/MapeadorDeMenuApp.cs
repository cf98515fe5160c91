/*
 * Keeps the app menu record in tbMenu. ObtenhaMenuAtual returns the first row, or, when the table
 * is empty, a default MenuVelnevia built in memory and not saved. AtualizeMenu replaces all rows
 * with the given one, and AtualizeStatusApp writes the status to every row.
 */
using System;

namespace CydaTro.Mapeadores
{
    public class MapeadorDeMenuApp
    {
        /// <summary>
        /// Obtenha menu atual
        /// </summary>
        public CydaTro.Objetos.MenuVelnevia ObtenhaMenuAtual()
        {
            try
            {
                string sql = "SELECT * FROM tbMenu";
                using (var db = new AppDb())
                {
                    foreach (Objetos.MenuVelnevia M in db.Query<Objetos.MenuVelnevia>(sql))
                    {
                        return M;
                    }
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }

            // Reached only when tbMenu has no rows. The default object is never inserted, so each
            // call on an empty table builds a new one.
            return new Objetos.MenuVelnevia(4, 0, 0, UtilData.Now(), 0);
        }

        /// <summary>
        /// Atualiza registro do menu
        /// </summary>
        public void AtualizeMenu(CydaTro.Objetos.MenuVelnevia M)
        {
            using (var db = new AppDb())
            {
                try
                {
                    string sql = "DELETE FROM tbMenu";
                    // The delete runs first so that at most one row is left for ObtenhaMenuAtual
                    // to read. If the insert then throws, the table stays empty and later reads
                    // return the default.
                    db.Execute(sql);

                    db.Insert(M);
                }
                catch (Exception ex)
                {
                    UtilExcessao.TrateExcessao(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Atualiza status app
        /// </summary>
        public void AtualizeStatusApp(Enumeradores.StatusApp Status)
        {
            try
            {
                string sql = "UPDATE tbMenu SET StatusApp = ?";
                using (var db = new AppDb())
                {
                    // The enum is stored as its int value. With no row in tbMenu, the update
                    // changes nothing.
                    db.Execute(sql, new object[] { (int) Status });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }


    }
}
