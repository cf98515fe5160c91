/*
 * Adds a nullable TelefoneCliente text column to tbTarefa, so existing task rows hold NULL; a
 * failing ALTER is caught and ignored.
 */
using CydaTro.BancoDeDados;
using CydaTro.Objetos;
using CydaTro.Objetos.Produtos;
using SQLite;
using System;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao_10_03_54
    {
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("ALTER TABLE tbTarefa ADD COLUMN TelefoneCliente TEXT");
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
