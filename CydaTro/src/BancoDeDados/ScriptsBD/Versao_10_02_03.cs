/*
 * Adds the Sync column to tbCliente; because of the DEFAULT, SQLite fills existing client rows
 * with TRUE. Any exception, such as the column already existing, is caught and ignored.
 */
using CydaTro.BancoDeDados;
using CydaTro.Objetos;
using SQLite;
using System;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao_10_02_03
    {
        /// <summary>
        /// Adiciona campo Sync na tabela Cliente
        /// </summary>
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("ALTER TABLE tbCliente ADD COLUMN Sync BOOLEAN DEFAULT TRUE");
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
