/*
 * Adds the nullable UltimoIDChecklistFromServer column to tbAmbiente; a failing ALTER, such as on
 * a column that already exists, is handed to UtilExcessao.
 */
using CydaTro.BancoDeDados;
using CydaTro.Objetos;
using System;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao9910
    {
        //UltimoIDChecklistFromServer
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("ALTER TABLE tbAmbiente ADD COLUMN UltimoIDChecklistFromServer LONG");
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }
    }
}
