using CydaTro.ParametrosWs;
using SQLite;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace CydaTro.Objetos
{
    [Table("tbDespesa")]
    public class Despesa
    {
        public Despesa()
        {
        }

        public Despesa(long Codigo, long Tipo, DateTime Data, string Descricao, double Valor, bool Sync)
        {
            this.Codigo = Codigo;
            this.Tipo = Tipo;
            this.Data = Data;
            this.Descricao = Descricao;
            this.Valor = Valor;
            this.Sync = Sync;
            this.DataCriacao = UtilData.Now();
        }

        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int Codigointerno { get; set; }

        /// <summary>
        /// Server code; 0 while not sent.
        /// </summary>
        public long Codigo { get; set; }
        public long Tipo { get; set; }
        public DateTime Data { get; set; }
        public DateTime DataCriacao { get; set; }
        public string Descricao { get; set; }
        public double Valor { get; set; }
        public bool Excluida { get; set; }
        public bool Sync { get; set; }
        public bool Enviando { get; set; }

        public ParamWsDespesa ToParamWsDespesa(string Url, int Rotacao)
        {
            return new ParamWsDespesa
            {
                CodigoDespesa = Codigo,
                TipoDespesa = Tipo,
                Data = Data.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture),
                Valor = Valor.ToString(CultureInfo.InvariantCulture),
                Descricao = Descricao,
                Url = Url,
                Rotacao = Rotacao
            };
        }
    }

    /// <summary>
    /// The expenses of one type on a day.
    /// </summary>
    public class DespesaAgrupada
    {
        public TipoDespesa TipoDeDespesa { get; set; }
        public List<Despesa> Despesas { get; set; }
    }
}
