/*
 * Turns the extra costs attached to a task in JSON into CustoAdicionalAssociadoTarefa records.
 * TarefaAssociadoCustoAdicional looks each cost up on the device by its Guid text through
 * ServicoDeProduto. JsonToTarefaCustosApp deserializes straight into the associated type.
 */
using CydaTro.Objetos.Produtos;
using CydaTro.Servicos;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace CydaTro.ObjetosJSON
{
    public class TarefaCustosAdicionaisApp
    {
        public Guid Id { get; set; }
        public Guid AdesaoId { get; set; }
        public Guid TarefaId { get; set; }
        public Guid CustoAdicionalId { get; set; }
        public decimal ValorUnitario { get; set; }
        public DateTime? DataCadatro { get; set; }
        public DateTime? DataEdicao { get; set; }

        public static List<CustoAdicionalAssociadoTarefa> JsonToTarefaCustosApp(string J)
        {
            return JsonConvert.DeserializeObject<List<CustoAdicionalAssociadoTarefa>>(J);
        }

       public static List<CustoAdicionalAssociadoTarefa> TarefaAssociadoCustoAdicional(List<TarefaCustosAdicionaisApp> custosAdicionais)
        {
            var lista = new List<CustoAdicionalAssociadoTarefa>();

            foreach (var T in custosAdicionais)
            {
                // The Guid is passed as text. A null result leaves both Codigo and CodigoCustoApp
                // at 0.
                var custoDispositivo = ServicoDeProduto.Instancia.GetCustosAdicionais(T.CustoAdicionalId.ToString());

                // Quantidade is always 1. ValorUnitario becomes text through decimal.ToString()
                // under the current culture: 12.5m gives "12.5" under the invariant culture and
                // "12,5" under pt-BR.
                lista.Add(new CustoAdicionalAssociadoTarefa
                {
                    CodigoApp = 0,                    
                    CustoAdicionalId = T.CustoAdicionalId,
                    TarefaId = T.TarefaId,
                    Quantidade = 1,
                    ValorUnitario = T.ValorUnitario.ToString(),                    
                    Codigo = custoDispositivo == null ? 0 : custoDispositivo.Codigo,
                    CodigoCustoApp = custoDispositivo == null ? 0 : custoDispositivo.CodigoApp
                });
            }

            return lista;
        }

    }
}
