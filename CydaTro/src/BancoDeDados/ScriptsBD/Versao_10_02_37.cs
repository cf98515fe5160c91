/*
 * Adds three flag columns to tbAmbiente, CodigoUsuarioResponsavelTarefa to tbTarefa and
 * PodeMovimentarEstoqueEmpresa to tbUsuario through one connection; exceptions are caught and
 * ignored.
 */
using CydaTro.BancoDeDados;
using CydaTro.Objetos;
using CydaTro.Objetos.Produtos;
using SQLite;
using System;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao_10_02_37
    {
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    // The statements run in order and the first that throws ends the batch: if
                    // MovimentarEstoquePorOrcamento already exists, none of the other four columns
                    // is added.
                    db.Execute("ALTER TABLE tbAmbiente ADD COLUMN MovimentarEstoquePorOrcamento BOOLEAN DEFAULT FALSE");
                    db.Execute("ALTER TABLE tbAmbiente ADD COLUMN MovimentarEstoquePelaTarefa BOOLEAN DEFAULT FALSE");
                    db.Execute("ALTER TABLE tbAmbiente ADD COLUMN MovimentarFatura BOOLEAN DEFAULT FALSE");
                    db.Execute("ALTER TABLE tbTarefa ADD COLUMN CodigoUsuarioResponsavelTarefa LONG");
                    db.Execute("ALTER TABLE tbUsuario ADD COLUMN PodeMovimentarEstoqueEmpresa BOOLEAN DEFAULT TRUE");
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
