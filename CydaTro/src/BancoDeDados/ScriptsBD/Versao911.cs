/*
 * Adds four columns to the user and environment tables, then clears the cached contact and client
 * lists through their service singletons; any exception goes to UtilExcessao.
 */
using CydaTro.BancoDeDados;
using CydaTro.Objetos;
using CydaTro.Servicos;
using System;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao911
    {
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("ALTER TABLE tbUsuario ADD COLUMN Empresa STRING");
                    db.Execute("ALTER TABLE tbUsuario ADD COLUMN TipoUsuario INTEGER");
                    db.Execute("ALTER TABLE tbUsuario ADD COLUMN PodeAbrirTarefaAppGestor BOOLEAN");
                    db.Execute("ALTER TABLE tbAmbiente ADD COLUMN FiltroTaskAppGestor STRING");
                }

                // Reached only when all four ALTER statements succeed; the first one that throws
                // jumps to the catch and skips both resets.
                Servicos.ServicoDeUsuario.ObtenhaServico().ResetListaDeContatos();
                Servicos.ServicoDeCliente.ObtenhaServico().ResetListaDeclientes();
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }
    }
}
