/*
 * Asks ServicoDeCliente to reset its client list, passing any exception to
 * UtilExcessao.TrateExcessao without rethrowing.
 */
using System;

using CydaTro.Servicos;
using FenraVex.Utilidades;

namespace ZalsaTra.ScriptsBD
{
    public class Versao752
    {
        public static void Converta()
        {
            try
            {
                ServicoDeCliente.ObtenhaServico().ResetListaDeClientes();
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }
    }
}
