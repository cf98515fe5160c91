/*
 * Adds two columns to tbResposta, one to tbPergunta and four to tbchecklist, none with a default,
 * then calls ReloadQuestionarios on the environment service. The seven ALTERs run in order under
 * one try, so the first that fails, for instance because its column already exists, skips the rest
 * and the reload, and its exception goes to UtilExcessao.TrateExcessao.
 */
using System;
using CydaTro.Servicos;

namespace CydaTro.ScriptsBD.IOS
{
    public class Versao98
    {
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("ALTER TABLE tbResposta ADD COLUMN CodigoEquipamento LONG");
                    db.Execute("ALTER TABLE tbResposta ADD COLUMN CodigoEquipamentoApp INTEGER");
                    db.Execute("ALTER TABLE tbPergunta ADD COLUMN SubDescricao STRING");
                    db.Execute("ALTER TABLE tbchecklist ADD COLUMN Cabecalho STRING");
                    db.Execute("ALTER TABLE tbchecklist ADD COLUMN Rodape STRING");
                    db.Execute("ALTER TABLE tbchecklist ADD COLUMN VinculadoEquipamento BOOLEAN");
                    db.Execute("ALTER TABLE tbchecklist ADD COLUMN EquipamentoObrigatorio BOOLEAN");
                    ServicoDeAmbiente.ObtenhaServico().ReloadQuestionarios();
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }
    }
}
