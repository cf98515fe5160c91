using CydaTro;
using System;
using System.Text;
using CydaTro.Objetos;
using CydaTro.Servicos;
using FenraVex.BancoDeDados;
using FenraVex.Utilidades;

namespace ZalsaTra.ScriptsBD
{
    /// <summary>
    /// New-version flag and mileage approval; also copies the user's manual check-in setting into
    /// tasks.
    /// </summary>
    public class Versao70
    {
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    StringBuilder comando = new StringBuilder();
                    comando.AppendLine("ALTER TABLE tbAmbiente ADD COLUMN TemNovaVersao BOOLEAN");
                    db.Execute(comando.ToString());

                    comando.Length = 0;
                    comando.AppendLine("ALTER TABLE tbTarefa ADD COLUMN QuilometragemAprovada BOOLEAN");
                    db.Execute(comando.ToString());

                    comando.Length = 0;
                    comando.AppendLine("UPDATE tbTarefa SET QuilometragemAprovada = ?");
                    // Existing tasks are approved so they never enter the pending flow.
                    db.Execute(comando.ToString(), true); // Deve ser true pois ao instalar a primeira vez não vai fazer parte do fluxo pendente

                    comando.Length = 0;
                    comando.AppendLine("UPDATE tbAmbiente SET TemNovaVersao = ?");
                    db.Execute(comando.ToString(), false);

                    // Throws if no user is logged in; the catch then skips this last step, and the
                    // earlier updates stay.
                    bool checkInManual = UtilAmbiente.UserLogado.CheckInManual;
                    comando.Length = 0;
                    comando.AppendLine("UPDATE tbTarefa SET CheckinManual = ?");
                    // Applies the user's current setting to all tasks, because the earlier
                    // per-task flag was never filled in.
                    db.Execute(comando.ToString(), checkInManual);  // o flag anterior nunca foi setado pois ele apenas era usado na imagem tela de checkin                        
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }
    }
}
