using CydaTro.BancoDeDados;
using CydaTro.Objetos;
using System;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao_9_22_07
    {
        /// <summary>
        /// Adiciona campo para armazenar coodenadas iniciais usadas para verificar o distanciamento da empresa
        /// </summary>
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    // If the first ALTER fails, the longitude column is not added either.
                    db.Execute("ALTER TABLE tbTarefa ADD COLUMN LatitudeDeslocamento DOUBLE");
                    db.Execute("ALTER TABLE tbTarefa ADD COLUMN LongitudeDeslocamento DOUBLE");

                }
            }
            catch (Exception)
            {

            }
        }
    }
}
