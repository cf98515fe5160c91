using System;
using FenraVex.BancoDeDados;
using FenraVex.Utilidades;

namespace ZalsaTra.ScriptsBD
{
    /// <summary>
    /// Checklist question order column, 0 for existing rows.
    /// </summary>
    public class Versao62
    {
        public static void Converta()
        {   
            // Errors are logged and swallowed, so the upgrade goes on.
            try
            {
                string comando;
                using (var db = new AppDb())
                {
                    comando = "ALTER TABLE tbPerguntaDoCheckList ADD COLUMN Ordem INTEGER DEFAULT 0";
                    db.Execute(comando);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }
    }
}
