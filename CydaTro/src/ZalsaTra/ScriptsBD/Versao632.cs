/*
 * Instead of running SQL, calls ResetListaDeContatos on the user service. A failure is logged
 * through TrateExcessao and not rethrown.
 */
using System;
using CydaTro.Servicos;
using FenraVex.BancoDeDados;
using FenraVex.Utilidades;

namespace ZalsaTra.ScriptsBD
{
    public class Versao632
    {
        public static void Converta()
        {
            try
            {
                //* Ajuste preenchimento de campos do contato do cliente *//
                ServicoDeUsuario.ObtenhaServico().ResetListaDeContatos();
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }
    }
}
