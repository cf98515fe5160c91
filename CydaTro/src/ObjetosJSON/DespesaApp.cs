/*
 * Holds an expense from JSON and converts it into the local Despesa record.
 */
using System;
using CydaTro.Objetos;

namespace CydaTro.ObjetosJSON
{
    public class DespesaApp
    {
        public long Codigo { get; set; }

        public long Tipo { get; set; }

        public DateTime Data { get; set; }

        public string Descricao { get; set; }

        public float Valor { get; set; }

        public string UrlAnexo { get; set; }

        public int RotacaoAnexo { get; set; }

        /// <summary>
        /// The float Valor is widened to double, which keeps its binary float value. For example,
        /// 0.1f becomes about 0.100000001490116 and not 0.1.
        /// </summary>
        public Despesa ToDespesa()
        {
            return new Despesa(Codigo, Tipo, Data, Descricao, (double)Valor, true);
        }
    }
}
