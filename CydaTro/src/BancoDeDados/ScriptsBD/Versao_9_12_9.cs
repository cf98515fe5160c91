using CydaTro.BancoDeDados;
using CydaTro.Objetos;
using System;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao_9_12_9
    {
        /// <summary>
        /// Adiciona a propriedade de Periodicidade na tabela de Pergunta e adiciona as propriedades de QuestionarioEhPmoc
        /// na tabela de Pergunta e EhPmoc na tabela de CheckList
        /// </summary>
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    // A failure here skips both PMOC columns that follow, since all three share
                    // one try block.
                    db.Execute("ALTER TABLE tbPergunta ADD COLUMN Periodicidade INTEGER");
                    db.Execute("ALTER TABLE tbPergunta ADD Column QuestionarioEhPmoc BOOLEAN");
                    db.Execute("ALTER TABLE tbChecklist ADD Column EhPmoc BOOLEAN");
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }
    }
}
