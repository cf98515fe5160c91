/*
 * SQLite row recording a move of an equipment from one holder (De, ChaveDe) to another (Para,
 * ChavePara). It is tied to the equipment and to a task by both local and remote codes.
 * CodigoCliente and CodigoUsuario split the destination key by holder kind. toParamWs packs them
 * with the remote codes and the API-formatted date into the web-service payload, and the origin is
 * not sent.
 */
using CydaTro.ParametrosWs;
using SQLite;
using System;
using static Enumeradores;

namespace CydaTro.Objetos.Equipamentos
{
    [Table("tbEquipamentoMovimentacao")]
    public class EquipamentoMovimentacao
    {
        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int CodigoApp { get; set; }

        public VinculoEquipamento De { get; set; }
        public VinculoEquipamento Para { get; set; }

        public long ChaveDe { get; set; }
        public long ChavePara { get; set; }

        public int CodigoEquipamentoApp { get; set; }
        public long CodigoEquipamento { get; set; }

        public int CodigoTarefaApp { get; set; }
        public long CodigoTarefa { get; set; }

        public DateTime Data { get; set; }

        public bool Sync { get; set; }

        /// <summary>
        /// Returns ChavePara only when the destination is Cliente, otherwise 0.
        /// </summary>
        public long CodigoCliente
        {
            get
            {
                if (this.Para == VinculoEquipamento.Cliente)
                    return this.ChavePara;

                return 0;
            }
        }

        /// <summary>
        /// A move to Colaborador or OutroColaborador carries a user code; every other destination gives 0.
        /// </summary>
        public long CodigoUsuario
        {
            get
            {
                if (this.Para == VinculoEquipamento.Colaborador || this.Para == VinculoEquipamento.OutroColaborador)
                    return this.ChavePara;

                return 0;
            }
        }

        public string DataStr => UtilData.DateToDateApi(this.Data);

        /// <summary>
        /// Example: Para Cliente with ChavePara 42 sends CodigoCliente 42 and CodigoUsuario 0. A
        /// Tarefa destination sends 0 in both.
        /// </summary>
        public ParamWsMovimentaEquipamento toParamWs()
        {
            return new ParamWsMovimentaEquipamento
            {
                CodigoCliente = this.CodigoCliente,
                CodigoEquipamento = this.CodigoEquipamento,
                CodigoTarefa = this.CodigoTarefa,
                CodigoUsuario = this.CodigoUsuario,
                Data = this.DataStr
            };
        }
    }
}
