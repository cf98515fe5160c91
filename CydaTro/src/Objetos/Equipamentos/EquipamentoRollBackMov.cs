/*
 * SQLite row for undoing an equipment movement tied to a task. toParamWs packs the equipment code
 * as Chave, the task code as ValorLong and RollBackApenasTarefa as ValorBool. The local codes and
 * Data are not sent.
 */
using CydaTro.ParametrosWs;
using SQLite;
using System;

namespace CydaTro.Objetos.Equipamentos
{
    [Table("tbEquipamentoRollBackMov")]
    public class EquipamentoRollBackMov
    {
        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int CodigoApp { get; set; }

        public int CodigoTarefaApp { get; set; }
        public long CodigoTarefa { get; set; }

        public int CodigoEquipamentoApp { get; set; }
        public long CodigoEquipamento { get; set; }

        public DateTime Data { get; set; }

        public bool RollBackApenasTarefa { get; set; }

        public ParamWsGenerico toParamWs()
        {
            return new ParamWsGenerico
            {
                Chave = this.CodigoEquipamento,
                ValorLong = this.CodigoTarefa,
                ValorBool = this.RollBackApenasTarefa
            };
        }
    }
}
