/*
 * Adds PodeEditarTarefa and PodeExcluirTarefa to tbUsuario and sets both, on every user row, to
 * one value taken from the logged-in user.
 */
using CydaTro.BancoDeDados;
using CydaTro.Objetos;
using System;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao_9_14_2
    {
        /// <summary>
        /// Adiciona as propriedade PodeEditarTarefa e PodeExcluirTarefa na tabela de Usuários
        /// </summary>
        public static void Converta()
        {
            try
            {
                // The null-conditional makes the comparison false when no user is logged in;
                // TipoUsuario 2 gives true, 1 gives false.
                bool usuarioEhGestor = UtilAmbiente.UserLogado?.TipoUsuario > 1;

                using (var db = new AppDb())
                {
                    db.Execute("ALTER TABLE tbUsuario ADD COLUMN PodeEditarTarefa BOOLEAN");
                    // Needs the column from the ALTER above; if that ALTER throws, every later
                    // step is skipped.
                    db.Execute("UPDATE tbUsuario SET PodeEditarTarefa = ?", usuarioEhGestor);

                    db.Execute("ALTER TABLE tbUsuario ADD COLUMN PodeExcluirTarefa BOOLEAN");
                    db.Execute("UPDATE tbUsuario SET PodeExcluirTarefa = ?", usuarioEhGestor);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }
    }
}
