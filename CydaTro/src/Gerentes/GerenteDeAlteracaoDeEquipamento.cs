/*
 * Applies equipment and equipment-category notifications. Inclusions and alterations with a
 * positive Chave go to ProcesseEquipamentoUnico, which saves the equipment with its specifications
 * and attachments, marks linked tasks as pending and raises an alteration event. A Chave of zero
 * or less flags a batch update and starts a background reload from the web service. Every other
 * type deletes. Callers use one lazily created shared instance.
 */
using CydaTro.ObjetosJSON;
using CydaTro.ObjetosJSON.Equipamentos;
using CydaTro.Servicos;
using CydaTro.WebServiceSoap;
using System.Linq;

namespace CydaTro.Gerentes
{
    public class GerenteDeAlteracaoDeEquipamento
    {
        private static GerenteDeAlteracaoDeEquipamento _Instancia;

        public static GerenteDeAlteracaoDeEquipamento Instancia
        {
            get
            {
                // Created on the first read of Instancia and reused afterwards.
                if (_Instancia == null)
                {
                    _Instancia = new GerenteDeAlteracaoDeEquipamento();
                }
                return _Instancia;
            }
        }

        private void ProcesseEquipamentoUnico(NotificacaoApp Dados)
        {
            // A notification with no payload is ignored before any lookup is made.
            if (Dados.Objeto == null)
            {
                return;
            }

            var EquipamentoAtual = ServicoDeEquipamento.Instancia.GetEquipamento(Dados.Chave);
            EquipamentoApp EquipamentoApp = EquipamentoApp.FromJson(Dados.Objeto.ToString());
            var Equipamento = EquipamentoApp.ToEquipamento();

            // The payload is already parsed at this point, but when the stored equipment is not
            // marked Sync nothing is saved, no task is touched and no event is raised.
            if (!EquipamentoAtual.Sync)
            {
                return;
            }

            var EquipamentoFull = new Objetos.Equipamentos.EquipamentoFull()
            {
                Equipamento = Equipamento,
                Especificacoes = EquipamentoApp.ToEspecificacoes(),
                Anexos = EquipamentoApp.ToAnexos()
            };
            ServicoDeEquipamento.Instancia.SalveEquipamento(EquipamentoFull);

            // Receives the record read before the save together with the newly built equipment.
            ServicoDeEquipamento.Instancia.EquipamentoFoiAtribuidoAmim(EquipamentoAtual, Equipamento);

            var tarefas = ServicoDeEquipamento.Instancia.GetEquipamentoDaTarefa(Dados.Chave);
            if (tarefas.Any())
            {
                foreach (long tarefaId in tarefas)
                {
                    // Every task linked to this equipment is flagged as pending with true.
                    ServicoDeTarefa.ObtenhaServico().AtualizePendenciaTarefa(true, tarefaId);
                }
            }

            CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.Equipamento, EquipamentoFull.Equipamento.Codigo, 0, Enumeradores.TipoAlteracao.Alteracao, EquipamentoFull.Equipamento.Nome);
        }

        public void Processe(NotificacaoApp Dados)
        {
            if (Dados.TipoAlteracao == (int) Enumeradores.TipoAlteracao.Inclusao || Dados.TipoAlteracao == (int)Enumeradores.TipoAlteracao.Alteracao)
            {
                if (Dados.Chave > 0)
                {
                    ProcesseEquipamentoUnico(Dados);
                }
                else
                {
                    ServicoDeAmbiente.ObtenhaServico().AtualizeNovosEquipamentosByLote();

                    // StartNew with an async lambda returns a task that completes at the lambda's
                    // first await. That task is discarded, so Processe returns without waiting for
                    // the reload. On-premise installs load through the REST client, others through
                    // SOAP.
                    _ = System.Threading.Tasks.Task.Factory.StartNew(async () =>
                      {
                          if (UtilAmbiente.ehOnPremise)
                              await WebServiceRest.WebServiceEquipamento.CarregueEquipamentos();
                          else
                              await WebServiceEquipamento.CarregueEquipamentosAsync();
                      });
                }
            }
            else
            {
                // Deletion identifies the equipment by Observacao, while the event below carries
                // Chave.
                ServicoDeEquipamento.Instancia.ExcluaEquipamento(Dados.Observacao);
                CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.Equipamento, Dados.Chave, 0, Enumeradores.TipoAlteracao.Exclusao, string.Empty);
            }
        }

        public void ProcesseCategoriaEquipamento(NotificacaoApp Dados)
        {
            if (Dados.TipoAlteracao == (int)Enumeradores.TipoAlteracao.Inclusao || Dados.TipoAlteracao == (int)Enumeradores.TipoAlteracao.Alteracao)
            {
                EquipamentoCategoriaApp EquipamentoCategoriaApp = EquipamentoCategoriaApp.FromJson(Dados.Objeto.ToString());
                // Only Codigo and Descricao are copied. Saving a category raises no event, unlike
                // removing one.
                ServicoDeEquipamento.Instancia.SalveCategoria(new Objetos.Equipamentos.EquipamentoCategoria()
                {
                    Codigo = EquipamentoCategoriaApp.Codigo,
                    Descricao = EquipamentoCategoriaApp.Descricao,
                });
            }
            else
            {
                ServicoDeEquipamento.Instancia.RemovaCategoria(Dados.Chave);
                CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.CategoriaEquipamento, Dados.Chave, 0, Enumeradores.TipoAlteracao.Exclusao, string.Empty);
            }
        }
    }
}
