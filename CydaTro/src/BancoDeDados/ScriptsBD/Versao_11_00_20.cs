/*
 * Adds PodeRegistrarAusenciaNaTarefa to tbUsuario, then creates three tables from the
 * MotivoAusencia, AusenciaTarefa and AnexoAusenciaTarefa class mappings; exceptions are caught and
 * ignored.
 */
using CydaTro.BancoDeDados;
using CydaTro.Objetos;
using SQLite;
using System;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao_11_00_20
    {
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("ALTER TABLE tbUsuario ADD COLUMN PodeRegistrarAusenciaNaTarefa BOOLEAN DEFAULT FALSE");
                    // Runs only after the ALTER succeeds; if the column already exists, the throw
                    // skips all three table creations.
                    db.CreateTable<MotivoAusencia>();
                    db.CreateTable<AusenciaTarefa>();
                    db.CreateTable<AnexoAusenciaTarefa>();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
