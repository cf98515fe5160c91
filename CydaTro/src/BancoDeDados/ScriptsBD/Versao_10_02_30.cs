/*
 * Adds PodeEditarEnderecoCliente to tbUsuario with DEFAULT TRUE, so users already stored get it
 * set to TRUE. A failing ALTER is caught and ignored, leaving the schema unchanged.
 */
using CydaTro.BancoDeDados;
using CydaTro.Objetos;
using SQLite;
using System;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao_10_02_30
    {
        /// <summary>
        /// Adiciona a propriedade PodeEditarEnderecoCliente na tabela de Usuário
        /// </summary>
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("ALTER TABLE tbUsuario ADD COLUMN PodeEditarEnderecoCliente BOOLEAN DEFAULT TRUE");
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
