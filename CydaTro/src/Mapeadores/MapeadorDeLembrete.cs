/*
 * Keeps a single reminder in tbLembrete. Salve deletes every existing row before inserting the new
 * one, and GetLembrete returns the first row or null. A shared instance is created on first access
 * through Instancia and reused afterwards.
 */
using System;
using System.Collections.Generic;
using CydaTro.Objetos;
using System.Linq;

namespace CydaTro.Mapeadores
{
    public class MapeadorDeLembrete
    {
        static MapeadorDeLembrete _Instancia { get; set; }
        public static MapeadorDeLembrete Instancia
        {
            get
            {
                if (_Instancia == null)
                {
                    _Instancia = new MapeadorDeLembrete();
                }
                return _Instancia;
            }
        }


        public Lembrete Salve(Lembrete L)
        {
            try
            {
                using (AppDb AppDb = new AppDb())
                {
                    // DeleteLembrete opens its own AppDb, separate from this one. Running it
                    // before the insert leaves L as the only row. If it throws, the error is
                    // handled inside DeleteLembrete and again by this catch before reaching the
                    // caller.
                    this.DeleteLembrete();
                    AppDb.Insert(L);

                    // Returns the same object that was passed in.
                    return L;
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        public Lembrete GetLembrete()
        {
            try
            {
                string SQL = "SELECT * FROM tbLembrete";

                using (AppDb AppDb = new AppDb())
                {
                    List<Lembrete> lstLembrete = AppDb.Query<Lembrete>(SQL);

                    // An empty table returns null. With several rows, the first one returned by
                    // the query wins.
                    if (lstLembrete.Count > 0)
                    {
                        return lstLembrete.FirstOrDefault();
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        public void DeleteLembrete()
        {
            try
            {
                using (AppDb AppDb = new AppDb())
                {
                    string SQL = "Delete from tbLembrete";
                    // Removes every row, since there is no WHERE clause.
                    AppDb.Execute(SQL);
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
