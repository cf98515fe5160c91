/*
 * Adds the Removido flag to tbProdutoCustoAdicional; existing rows get FALSE from the DEFAULT, and
 * any exception from the ALTER is caught and ignored.
 */
using CydaTro.BancoDeDados;
using CydaTro.Objetos;
using CydaTro.Objetos.Produtos;
using SQLite;
using System;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao_10_02_38
    {
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("ALTER TABLE tbProdutoCustoAdicional ADD COLUMN Removido BOOLEAN DEFAULT FALSE");
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
