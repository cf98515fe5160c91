/*
 * Adds equipment references to tbResposta, SubDescricao to tbPergunta, and header, footer and
 * equipment-link columns to tbchecklist, none of them filled, then reloads questionnaires through
 * ServicoDeAmbiente.
 */
using System;
using CydaTro.Servicos;

namespace CydaTro.ScriptsBD.Android
{
    public class Versao98
    {
        public static void Converta()
        {
            try
            {
                using (AppDb conn = new AppDb())
                {
                    conn.Execute("ALTER TABLE tbResposta ADD COLUMN CodigoEquipamento LONG");
                    conn.Execute("ALTER TABLE tbResposta ADD COLUMN CodigoEquipamentoApp INTEGER");
                    conn.Execute("ALTER TABLE tbPergunta ADD COLUMN SubDescricao STRING");
                    conn.Execute("ALTER TABLE tbchecklist ADD COLUMN Cabecalho STRING");
                    conn.Execute("ALTER TABLE tbchecklist ADD COLUMN Rodape STRING");
                    conn.Execute("ALTER TABLE tbchecklist ADD COLUMN VinculadoEquipamento BOOLEAN");
                    conn.Execute("ALTER TABLE tbchecklist ADD COLUMN EquipamentoObrigatorio BOOLEAN");
                    // The reload comes last, so it runs only once every column exists; a failing
                    // ALTER skips it and the error is only logged.
                    ServicoDeAmbiente.ObtenhaServico().ReloadQuestionarios();
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }
    }
}
