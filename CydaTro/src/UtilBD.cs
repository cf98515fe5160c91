using CydaTro.BancoDeDados;
using System;


namespace CydaTro
{
    public class UtilBD
    {


        public static string ArquivoBDFull { get; set; }

        public static void CrieBanco()
        {
            CarregueEmbeddedBD3();
            EstruturaDB.Instancia.CrieBanco();
        }


        public static void LimpeBanco()
        {
            EstruturaDB.Instancia.LimpeBanco();
        }

        public static void ExecuteSql(string Sql)
        {
            try
            {
                // The script is split on every semicolon, including any inside a quoted literal. A
                // trailing semicolon leaves a final empty statement.
                string[] Instrucoes = Sql.Split(';');
                using (var _db = new AppDb())
                {
                    foreach (var itemSql in Instrucoes)
                    {
                        // Every statement runs on the same connection. If one throws, the
                        // statements after it are skipped and the error reaches the caller.
                        if (string.IsNullOrWhiteSpace(itemSql)) continue;
                        _db.Execute(itemSql.Trim());
                    }
                }
            }
            catch (Exception) { throw; }
        }

        public static void CarregueEmbeddedBD3()
        {
        }

    }
}
