/*
 * Holds a financial category read from JSON, with a Guid id, a description and a removed flag.
 * ToCategoriaFinanceira copies it into a CategoriaFinanceiraTarefa.
 */
using System;
using CydaTro.Objetos;
using Newtonsoft.Json;
using SQLite;

namespace CydaTro.ObjetosJSON
{
    public class CategoriaFinanceiraApp
    {
        public Guid Id { get; set; }

        public string Descricao { get; set; }

        public bool Removido { get; set; }

        public static CategoriaFinanceiraApp JsonToCategoriaFinanceiraApp(string categoriaJson)
        {
            return JsonConvert.DeserializeObject<CategoriaFinanceiraApp>(categoriaJson);
        }

        /// <summary>
        /// Copies Id, Descricao and Removido one-to-one. No other field is set by this conversion.
        /// </summary>
        public CategoriaFinanceiraTarefa ToCategoriaFinanceira()
        {
            return new CategoriaFinanceiraTarefa
            {
                Id = this.Id,
                Descricao = this.Descricao,
                Removido = this.Removido
            };
        }
    }
}
