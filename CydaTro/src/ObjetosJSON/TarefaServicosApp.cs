/*
 * Turns the services attached to a task in JSON into ServicoAssociadoTarefa records. Each service
 * is resolved through ServicoDeProduto to fill the local code and title. JsonToTarefaServicoApp
 * deserializes straight into the associated type.
 */
using CydaTro.Objetos.Produtos;
using CydaTro.Servicos;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace CydaTro.ObjetosJSON
{
    public class TarefaServicosApp
    {
        public Guid Id { get; set; }
        public Guid AdesaoId { get; set; }
        public Guid TarefaId { get; set; }
        public Guid ServicoId { get; set; }
        public Int32 Quantidade { get; set; }
        public decimal ValorUnitario { get; set; }
        public Int32 DescontoTipo { get; set; }
        public Decimal DescontoValor { get; set; }
        public DateTime? DataCadatro { get; set; }
        public DateTime? DataEdicao { get; set; }

        public static List<Objetos.ServicoAssociadoTarefa> JsonToTarefaServicoApp(string J)
        {
            return JsonConvert.DeserializeObject<List<Objetos.ServicoAssociadoTarefa>>(J);
        }

       public static List<Objetos.ServicoAssociadoTarefa> TarefaAssociadoServico(List<TarefaServicosApp> servicos)
        {
            var lista = new List<Objetos.ServicoAssociadoTarefa>();

            foreach (var T in servicos)
            {
                // Called with the Guid and 0. A null result leaves CodigoServicoApp at 0 and
                // TituloServico as "".
                var servico = ServicoDeProduto.Instancia.GetServicoOrcamento(T.ServicoId, 0);

                // CodigoServicoApp comes from the stored service's Codigointerno. ValorUnitario
                // becomes text in the current culture's format, for example "12,5" under pt-BR for
                // 12.5m.
                lista.Add(new Objetos.ServicoAssociadoTarefa
                {                    
                    CodigoApp = 0,                    
                    ServicoId = T.ServicoId,
                    TarefaId = T.TarefaId,
                    Quantidade = T.Quantidade,
                    ValorUnitario = T.ValorUnitario.ToString(),
                    DescontoValor = T.DescontoValor,
                    DescontoTipo = T.DescontoTipo,
                    CodigoServicoApp = servico == null ? 0 : servico.Codigointerno,
                    TituloServico = servico == null ? "" : servico.Titulo
                });
            }

            return lista;
        }

    }
}
