/*
 * Adds pause-related columns: EmPausa, DataOriginal and TempoDuracao on tbTarefa, two permission
 * flags on tbUsuario and SincronizouMotivosPausaTarefa on tbAmbiente. Each column is filled right
 * after its ALTER, so a failure leaves the earlier columns added and filled and skips the rest;
 * the error is only logged.
 */
using System;

namespace CydaTro.ScriptsBD.Android
{
    public class Versao90
    {
        public static void Converta()
        {
            try
            {
                using (AppDb conn = new AppDb())
                {
                    conn.Execute("ALTER TABLE tbTarefa ADD COLUMN EmPausa BOOLEAN");
                    conn.Execute("UPDATE tbTarefa SET EmPausa = ?", false);
                    conn.Execute("ALTER TABLE tbTarefa ADD COLUMN DataOriginal DATETIME");
                    // Existing tasks get DateTime.MinValue in both DATETIME columns instead of
                    // being left without a value.
                    conn.Execute("UPDATE tbTarefa SET DataOriginal = ?", DateTime.MinValue);
                    conn.Execute("ALTER TABLE tbTarefa ADD COLUMN TempoDuracao DATETIME");
                    conn.Execute("UPDATE tbTarefa SET TempoDuracao = ?", DateTime.MinValue);
                    conn.Execute("ALTER TABLE tbUsuario ADD COLUMN PodePausarTarefa BOOLEAN");
                    // Both new user permissions start denied.
                    conn.Execute("UPDATE tbUsuario SET PodePausarTarefa = ?", false);
                    conn.Execute("ALTER TABLE tbUsuario ADD COLUMN PodeCriarClienteSemEndereco BOOLEAN");
                    conn.Execute("UPDATE tbUsuario SET PodeCriarClienteSemEndereco = ?", false);
                    conn.Execute("ALTER TABLE tbAmbiente ADD COLUMN SincronizouMotivosPausaTarefa BOOLEAN");
                    conn.Execute("UPDATE tbAmbiente SET SincronizouMotivosPausaTarefa = ?", false);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }
    }
}
