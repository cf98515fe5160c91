/*
 * Adds columns to tbTarefa, tbUsuario and tbCliente over one connection and fills each new column
 * on existing rows: both task flags true, the user photo fields empty, the user permission flags
 * true and the client Complemento empty. Statements run in order, so if any ALTER or UPDATE
 * throws, every statement after it is skipped and the error only goes to
 * UtilExcessao.TrateExcessao.
 */
using System;
using CydaTro.WebServiceSoap;
using CydaTro.Servicos;

namespace CydaTro.ScriptsBD.Android
{
    public class Versao86
    {
        public static void Converta()
        {
            try
            {
                using (AppDb conn = new AppDb())
                {

                    //Tarefa
                    string sql = "";
                    sql = "ALTER TABLE tbTarefa ADD COLUMN SyncReagendamento BOOLEAN";
                    conn.Execute(sql);
                    sql = "ALTER TABLE tbTarefa ADD COLUMN SugereQuestionarioPadrao BOOLEAN";
                    conn.Execute(sql);
                    sql = "UPDATE tbTarefa SET SyncReagendamento = ?, SugereQuestionarioPadrao = ?";
                    // Values bind to the ? markers by position, in the order the columns appear in
                    // the SET list.
                    conn.Execute(sql, true, true);


                    //Usuario
                    sql = "ALTER TABLE tbUsuario ADD COLUMN UrlFoto STRING";
                    conn.Execute(sql);
                    sql = "ALTER TABLE tbUsuario ADD COLUMN PathThumbFoto STRING";
                    conn.Execute(sql);
                    sql = "ALTER TABLE tbUsuario ADD COLUMN PodeReagendarTarefa BOOLEAN";
                    conn.Execute(sql);
                    sql = "ALTER TABLE tbUsuario ADD COLUMN PodeCadastrarCliente BOOLEAN";
                    conn.Execute(sql);
                    sql = "UPDATE tbUsuario SET UrlFoto = ?,PathThumbFoto = ?,PodeReagendarTarefa = ?,PodeCadastrarCliente = ?";

                    // UrlFoto and PathThumbFoto get empty strings rather than NULL, and both
                    // permission flags start granted.
                    conn.Execute(sql, "", "", true, true);
                    //client
                    sql = "ALTER TABLE tbCliente ADD COLUMN Complemento STRING";
                    conn.Execute(sql);
                    sql = "UPDATE tbCliente SET Complemento = ?";
                    conn.Execute(sql, "");
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }    
    }
}
