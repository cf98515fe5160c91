using CydaTro.ParametrosWs;
using SQLite;
using System;

namespace CydaTro.Objetos
{
    /// <summary>
    /// An error saved on the phone until it is sent (Sync).
    /// </summary>
    [Table("tbExcessao")]
    public class Excessao
    {
        public Excessao()
        {
        }

        public Excessao(DateTime Data, string Ex, bool Sync)
        {
            this.Data = Data;
            this.Ex = Ex;
            this.Sync = Sync;
        }

        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int Codigo { get; set; }
        public DateTime Data { get; set; }
        public string Ex { get; set; }
        public bool Sync { get; set; }

        public ParamWsExcecao ToParamWsExcecao()
        {
            return new ParamWsExcecao
            {
                Data = UtilData.DateToDateApi(Data),
                Excecao = Ex
            };
        }
    }
}
