/*
 * Adds PodeCompartilharOrcamento to tbUsuario; the DEFAULT TRUE makes SQLite set it to TRUE on
 * every user row already stored. A failing ALTER, for example on a second run, is caught and
 * ignored.
 */
using CydaTro.BancoDeDados;
using CydaTro.Objetos;
using SQLite;
using System;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao_11_00_18
    {
        /// <summary>
        /// Adiciona a propriedade PodeCompartilharOrcamento na tabela de Usuário
        /// </summary>
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("ALTER TABLE tbUsuario ADD COLUMN PodeCompartilharOrcamento BOOLEAN DEFAULT TRUE");
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
