/*
 * Adds PodeCompartilharOsDigital to tbUsuario with DEFAULT TRUE, so stored users start with it set
 * to TRUE; a failing ALTER is caught and ignored.
 */
using CydaTro.BancoDeDados;
using CydaTro.Objetos;
using CydaTro.Objetos.Produtos;
using SQLite;
using System;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao_10_03_47
    {
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("ALTER TABLE tbUsuario ADD COLUMN PodeCompartilharOsDigital BOOLEAN DEFAULT TRUE");
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
