/*
 * Adds CodigosGrupoCliente to tbCliente as a nullable VARCHAR column, so existing client rows hold
 * NULL; a failing ALTER is passed to UtilExcessao.
 */
using CydaTro.BancoDeDados;
using CydaTro.Objetos;
using System;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao_9_16
    {
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    //Adiciona campo para armazenar códigos dos grupos de cliente
                    db.Execute("ALTER TABLE tbCliente ADD COLUMN CodigosGrupoCliente VARCHAR");
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }
    }
}
