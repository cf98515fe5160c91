/*
 * Criteria for selecting equipment by holder kind and key, plus a list of equipment to leave out.
 * Three factories build it for the logged user, a client or a task.
 */
using CydaTro.Servicos;
using System.Collections.Generic;

namespace CydaTro.Objetos.Equipamentos
{
    public class FiltroVinculoEquipamento
    {
 
        /// <summary>
        /// The factories' object initializers run after this constructor, so every filter they
        /// return starts with an empty, non-null exclusion list.
        /// </summary>
        public FiltroVinculoEquipamento ()
        {
            this.EquipamentosIgnorar = new List<EquipamentosIgnorar>();
        }

        public Enumeradores.VinculoEquipamento Vinculo { get; set; }
        public long ChaveVinculo { get; set; }

        public List<EquipamentosIgnorar> EquipamentosIgnorar { get; set; }

        public static FiltroVinculoEquipamento MeusEquipamentos() =>
            new FiltroVinculoEquipamento
            {
                Vinculo = Enumeradores.VinculoEquipamento.Colaborador,
                ChaveVinculo = UtilAmbiente.UserLogado.Codigo,
            };

        public static FiltroVinculoEquipamento EquipamentosDoCliente(long CodigoCliente) =>
            new FiltroVinculoEquipamento
            {
                Vinculo = Enumeradores.VinculoEquipamento.Cliente,
                ChaveVinculo = CodigoCliente,
            };
		
		  /// <summary>
		  /// The given value goes straight into ChaveVinculo under the Tarefa kind.
		  /// </summary>
		  public static FiltroVinculoEquipamento EquipamentosDaTarefa(long codigoTarefaApp) => 
			new FiltroVinculoEquipamento {
				Vinculo = Enumeradores.VinculoEquipamento.Tarefa,
				ChaveVinculo = codigoTarefaApp,
			};
    }
}
