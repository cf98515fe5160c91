/*
 * Adds PodeVisualizaChat to tbUsuario with DEFAULT FALSE, so stored users start with it set to
 * FALSE; any exception from the ALTER is caught and ignored.
 */
using CydaTro.BancoDeDados;
using CydaTro.Objetos;
using CydaTro.Objetos.Produtos;
using SQLite;
using System;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao_10_03_49
    {
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("ALTER TABLE tbUsuario ADD COLUMN PodeVisualizaChat BOOLEAN DEFAULT FALSE");
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
