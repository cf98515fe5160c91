/*
 * Adds CategoriaFinanceira text columns to tbTarefa and tbTipoTarefa and three boolean settings to
 * tbAmbiente, then creates the table mapped by CategoriaFinanceiraTarefa. The statements run in
 * order inside one try block. If any ALTER throws, the later ALTERs and the CreateTable call are
 * skipped and the error is discarded.
 */
using System;
using CydaTro.Objetos;
using FenraVex.Utilidades;

namespace FenraVex.BancoDeDados.ScriptsBD
{
    public class Versao_11_00_31
    {
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    string comandCategorias = @"ALTER TABLE tbTarefa ADD COLUMN CategoriaFinanceira STRING;";
                    db.Execute(comandCategorias);

                    comandCategorias = @"ALTER TABLE tbTipoTarefa ADD COLUMN CategoriaFinanceira STRING;";
                    db.Execute(comandCategorias);

                    comandCategorias = @"ALTER TABLE tbAmbiente ADD COLUMN SincronizouCategoriasFinanceira BOOLEAN;";
                    db.Execute(comandCategorias);
                  
                    comandCategorias = @"ALTER TABLE tbAmbiente ADD COLUMN HabilitarEscolhaCategoriaFinanceira BOOLEAN;";
                    db.Execute(comandCategorias);

                    comandCategorias = @"ALTER TABLE tbAmbiente ADD COLUMN ObrigarEscolhaCategoriaFinanceira BOOLEAN;";
                    db.Execute(comandCategorias);

                    db.CreateTable<CategoriaFinanceiraTarefa>();
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
