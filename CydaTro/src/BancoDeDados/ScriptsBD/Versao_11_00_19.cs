using CydaTro.BancoDeDados;
using CydaTro.Objetos;
using SQLite;
using System;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao_11_00_19
    {
        /// <summary>
        /// Adiciona a propriedade de codigo externo na tabela de Cliente
        /// </summary>
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    // Errors, including a duplicate column on a rerun, are swallowed by the empty
                    // catch.
                    db.Execute("ALTER TABLE tbCliente ADD COLUMN CodigoExterno TEXT");
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
