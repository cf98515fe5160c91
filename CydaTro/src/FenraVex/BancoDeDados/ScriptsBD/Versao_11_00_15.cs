/*
 * Adds a boolean column AbreEditorImagemQuestionario, default false, to tbAmbiente over a
 * short-lived AppDb connection. Any exception, such as one raised because the column already
 * exists, is caught and discarded.
 */
using System;
using CydaTro.Mapeadores;
using FenraVex.Utilidades;
using Xamarin.Essentials;

namespace FenraVex.BancoDeDados.ScriptsBD
{
    public class Versao_11_00_15
    {
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    string comandErrosMais = "ALTER TABLE tbAmbiente ADD COLUMN AbreEditorImagemQuestionario BOOLEAN DEFAULT FALSE";
                    db.Execute(comandErrosMais);
                }
            }
            catch (Exception ex)
            {             
            }
        }
    }
}
