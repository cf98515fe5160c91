/*
 * Adds the nullable Rotacao integer column to tbResposta, leaving existing rows NULL; a failing
 * ALTER, such as on a column that already exists, is passed to UtilExcessao.
 */
using CydaTro.BancoDeDados;
using CydaTro.Objetos;
using System;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao_9_12_6
    {
        /// <summary>
        /// Adiciona a propriedade de Rotacao na tabela de Resposta
        /// </summary>
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("ALTER TABLE tbResposta ADD COLUMN Rotacao INTEGER");
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }
    }
}
