/*
 * Adds PodeVisualizarPropaganda to tbAmbiente with DEFAULT TRUE, so existing rows start with it
 * set to TRUE; any exception from the ALTER is caught and ignored.
 */
using CydaTro.BancoDeDados;
using CydaTro.Objetos;
using CydaTro.Objetos.Produtos;
using SQLite;
using System;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao_10_03_80
    {
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("ALTER TABLE tbAmbiente ADD COLUMN PodeVisualizarPropaganda BOOLEAN DEFAULT TRUE");
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
