/*
 * Keeps GPS fixes in tbGps, using a Sync flag to track upload and an UltimaPosicao flag to mark
 * the latest fix. SalvePosicao updates the given record with Sync reset to false. It then clears
 * UltimaPosicao on every row and inserts the record. Unsent rows are read oldest first and marked
 * sent by internal code after upload, and GetQtdeNotSync counts how many are still pending.
 */
using System;
using System.Collections.Generic;
using CydaTro.Objetos;

namespace CydaTro.Mapeadores
{
    public class MapeadorDeGps
    {

        public Gps ObtenhaUltimaPosicao()
        {
            try
            {
                string Filtro = "SELECT * FROM tbGps WHERE UltimaPosicao = ?";

                using (AppDb AppDb = new AppDb())
                {
                    // Any exception yields null, so callers cannot tell a failed read from a
                    // missing position.
                    return AppDb.QuerySingle<Gps>(Filtro, new object[] { true });
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Always returns true, and its only effect is updating G with Sync set to false. It runs
        /// outside any try, so an update error reaches SalvePosicao's caller unlogged.
        /// </summary>
        private bool AtualizaUltimaPosicaoByDistancia(Gps G)
        {
            G.Sync = false;

            using (AppDb AppDb = new AppDb())
            {
                AppDb.Update(G);
                return true;
            }
        }

        public void SalvePosicao(Gps G)
        {
            if (this.AtualizaUltimaPosicaoByDistancia(G))
            {
                using (AppDb AppDb = new AppDb())
                {
                    try
                    {
                        string SQL = "";

                        // Clears the flag on all rows before the insert, so afterwards only the
                        // new row can carry it, depending on G's own UltimaPosicao value.
                        SQL = "UPDATE tbGps SET UltimaPosicao = ? ";
                        AppDb.Execute(SQL, new object[] { false });

                        AppDb.Insert(G);
                    }
                    catch (Exception ex)
                    {
                        UtilExcessao.TrateExcessao(ex, false);
                        throw;
                    }
                }
            }
        }

        public List<Gps> ObtenhaTodasPosicoesNaoEnviadas()
        {
            try
            {
                // Ascending _Codigo returns positions in insertion order, oldest first.
                string SQL = "SELECT * FROM tbGps WHERE Sync = ? ORDER BY _Codigo asc";

                using (AppDb AppDb = new AppDb())
                {
                    return AppDb.Query<Gps>(SQL, new object[] { false });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        private bool ehUltimaPosicao(int CodigoInterno)
        {
            Gps U = this.ObtenhaUltimaPosicao();
            if (U != null)
            {
                // Returns true only when the stored latest position has this internal code.
                // Returns false when there is none or the read failed.
                return U.CodigoInterno.Equals(CodigoInterno);
            }
            return false;
        }

        public void AtualizePosicaoSalvaServer(int CodigoInternoPosicao)
        {
            try
            {
                string SQL = "";

                using (AppDb AppDb = new AppDb())
                {
                    SQL = "UPDATE tbGps SET Sync = ? WHERE _Codigo = ?";

                    AppDb.Execute(SQL, new object[] { true, CodigoInternoPosicao });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }
        public int GetQtdeNotSync()
        {
            try
            {
                string SQL = "";

                using (AppDb AppDb = new AppDb())
                {
                    // Unlike the other queries, the unsent state is written as the literal 0
                    // instead of a bound false.
                    SQL = "select Count(*) from tbGps where sync =0";

                    return AppDb.QuerySingle<Int32>(SQL);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                // A failure returns 0, which looks the same as having nothing pending.
                return 0;
            }
        }
    }
}
