/*
 * Adds the nullable ObrigatorioCPFCnpjCliente flag to tbAmbiente, leaving existing rows NULL; a
 * failing ALTER is passed to UtilExcessao rather than thrown.
 */
using CydaTro.BancoDeDados;
using CydaTro.Objetos;
using System;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao_9_14_4
    {
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("ALTER TABLE tbAmbiente ADD COLUMN ObrigatorioCPFCnpjCliente BOOLEAN");
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }
    }
}
