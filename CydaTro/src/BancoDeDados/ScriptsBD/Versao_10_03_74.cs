/*
 * Adds a FALSE-defaulted flag column to both tbPergunta and tbPerguntaDoCheckList; exceptions are
 * caught and ignored.
 */
using CydaTro.BancoDeDados;
using CydaTro.Objetos;
using CydaTro.Objetos.Produtos;
using SQLite;
using System;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao_10_03_74
    {
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    // If this ALTER throws, the tbPerguntaDoCheckList column below is not added.
                    db.Execute("ALTER TABLE tbPergunta ADD COLUMN DadosGeograficosNaFoto BOOLEAN DEFAULT FALSE");
                    db.Execute("ALTER TABLE tbPerguntaDoCheckList ADD COLUMN LocalizacaoFoto BOOLEAN DEFAULT FALSE");
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
