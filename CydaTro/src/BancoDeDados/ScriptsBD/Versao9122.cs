/*
 * Clears the contact list, then downloads it again on a thread-pool task that Converta does not
 * wait for.
 */
using CydaTro.BancoDeDados;
using CydaTro.Objetos;
using System;
using System.Threading.Tasks;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao9122
    {
        public static void Converta()
        {
            Servicos.ServicoDeUsuario.ObtenhaServico().ResetListaDeContatos();
            Task.Run(async () =>
            {
                // Any exception from the download is caught inside the task and dropped, so it
                // never reaches the caller.
                try
                {
                    await Servicos.ServicoDeUsuario.ObtenhaServico().DownloadListaDeContatosAsync();
                }
                catch (Exception)
                {

                }
            });
        }
    }
}
