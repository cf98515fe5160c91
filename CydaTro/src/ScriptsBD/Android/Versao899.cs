/*
 * Adds an empty TokenAutenticacao column to tbUsuario. It then, in turn, blanks stored photo paths
 * and URLs, marks recent attachments and answers unsynced, and clears the stored push notification
 * ID and token. CrieColuna rethrows, so a failure there skips every later step. The other steps
 * swallow their own exceptions, so one failing does not stop the next.
 */
using System;
using System.Collections.Generic;
using CydaTro.Objetos;
using CydaTro.Servicos;

namespace CydaTro.ScriptsBD.Android
{
    public class Versao899
    {
        public static void Converta()
        {
            try
            {
                CrieColuna();
                LimpeFezes();
                RecarregueAnexos();
                RecarregueRespostas();
                RecarregueSNS();
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        #region metodos

        private static void RecarregueSNS()
        {
            try
            {
                var conn = new AppDb();
                // SincronizouIDPushNotification is reset to false along with the emptied ID and
                // token.
                conn.Execute("UPDATE tbAmbiente SET IDPushNotification = ?,  TokenPushNotification = ?, SincronizouIDPushNotification = ?", "","",false);
            }
            catch (Exception)
            {
            }
        }

        private static void RecarregueAnexos()
        {
            try
            {
                // The cutoff is three months before UtilData.Now(). AddMonths keeps the day of the
                // month where possible and otherwise clamps it, so a start on the 31st lands on
                // the last day of a shorter month.
                var dataExpirerFlag = UtilData.Now().AddMonths(-3);
                List<Tarefa> tarefas = new List<Tarefa>();

                var conn = new AppDb();
                tarefas = conn.Query<Tarefa>("select * from tbtarefa where DataDaTarefa >= ?", UtilData.ObtenhaDataFim(dataExpirerFlag));
                string sql = "UPDATE tbAnexoTarefa SET Sync = ?, CodigoAbs = ?, Url = ? WHERE CodigoInternoTarefa = ?";
                foreach (var tarefa in tarefas)
                {
                    // Attachments keep their link to the task but lose CodigoAbs and Url and are
                    // marked Sync false.
                    conn.Execute(sql, false, 0, "", tarefa.CodigoInterno);
                }
            }
            catch (Exception)
            {
               
            }
        }

        private static void RecarregueRespostas()
        {
            try
            {
                var dataExpirerFlag = UtilData.Now().AddMonths(-3);

                var conn = new AppDb();
                // Unlike RecarregueAnexos, this filters answers by their own Data column in a
                // single statement, with no loop over tasks.
                string sql = "UPDATE tbResposta set Enviando = ?, Sync = ? WHERE Data >= ?";
                conn.Execute(sql, false, false, UtilData.ObtenhaDataFim(dataExpirerFlag));
            }
            catch (Exception)
            {
                
            }
        }

        private static void LimpeFezes()
        {
            try
            {
                using (AppDb conn = new AppDb())
                {
                    conn.Execute("update tbusuario set UrlFoto = ?, PathThumbFoto = ?", "", "");
                    // Products and equipment get Sync true while their image fields are blanked;
                    // users only have their photo fields emptied.
                    conn.Execute("update tbProduto set PathFotoTamanhoMax = ?, PathFotoThumbLista = ?, PathFotoThumbDetalhes = ?, UrlImagem = ?, sync = ?", "", "", "", "", true);
                    conn.Execute("update tbEquipamento set PathFotoTamanhoMax = ?,PathFotoThumbLista = ?, PathFotoThumbDetalhes = ?, UrlImagem = ?, Sync = ?", "", "", "", "", true);
                }
            }
            catch (Exception)
            {

            }
        }
        private static void CrieColuna()
        {
            try
            {
                using (AppDb conn = new AppDb())
                {
                    conn.Execute("ALTER TABLE  tbUsuario ADD COLUMN TokenAutenticacao STRING");
                    conn.Execute("UPDATE tbUsuario SET TokenAutenticacao = ?", "");
                }
            }
            catch (Exception)
            {
                throw;
            }

        }
        #endregion
    }
}
