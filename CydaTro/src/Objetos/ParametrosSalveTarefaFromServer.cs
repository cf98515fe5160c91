/*
 * Bundles a task with everything saved alongside it into one parameter object: report text,
 * signature data (string, signer name and document), checklist answers, attachments, tags,
 * budgets, equipment, pauses, associated products, services, additional costs and invoices. The
 * constructor only assigns arguments to properties, with no checks, so any of them may arrive null
 * and must be handled by whoever reads the object.
 */
using CydaTro.Objetos.Equipamentos;
using CydaTro.Objetos.Fatura;
using CydaTro.Objetos.Produtos;
using System.Collections.Generic;

namespace CydaTro.Objetos
{
    public class ParametrosSalveTarefaFromServer
    {        
        /// <summary>
        /// Each argument is stored as given; the lists are reference types, so the object shares
        /// the caller's list instances, and later changes to those lists show up here.
        /// </summary>
        public ParametrosSalveTarefaFromServer(Tarefa t, string relato, string assinatura64, string nomeAssinatura, string docAssinatura, List<Resposta> respostasDoChecklist
                                             , List<AnexoTarefa> anexos, List<AssociacaoTagTarefa> tags, List<OrcamentoFull> orcamentos, List<EquipamentoFull> equipamentos, List<PauseTarefa> pausas
                                             , List<ProdutoAssociadoTarefa> produtos, List<ServicoAssociadoTarefa> servicos, List<CustoAdicionalAssociadoTarefa> custosAdicionais, List<FaturaFull> faturas)
        {
            T = t;
            Relato = relato;
            Assinatura64 = assinatura64;
            NomeAssinatura = nomeAssinatura;
            DocAssinatura = docAssinatura;
            RespostasDoChecklist = respostasDoChecklist;
            Anexos = anexos;
            Tags = tags;
            Orcamentos = orcamentos;
            Equipamentos = equipamentos;
            Pausas = pausas;
            // The produtos, servicos and custosAdicionais parameters land in properties with a
            // Tarefa prefix, so readers must use TarefaProdutos, TarefaServicos and
            // TarefaCustosAdicionais.
            TarefaProdutos = produtos;
            TarefaServicos = servicos;
            TarefaCustosAdicionais = custosAdicionais;
            Faturas = faturas;
        }
        /// <summary>
        /// Holds the Tarefa passed in as t.
        /// </summary>
        public Tarefa T { get; set; }
        public string Relato { get; set; }
        public string Assinatura64 { get; set; }
        public string NomeAssinatura { get; set; }
        public string DocAssinatura { get; set; }
        public List<Resposta> RespostasDoChecklist { get; set; }
        public List<AnexoTarefa> Anexos { get; set; }
        public List<AssociacaoTagTarefa> Tags { get; set; }
        public List<OrcamentoFull> Orcamentos { get; set; }
        public List<EquipamentoFull> Equipamentos { get; set; }
        public List<PauseTarefa> Pausas { get; set; }
        public List<ProdutoAssociadoTarefa> TarefaProdutos { get; set; }
        public List<ServicoAssociadoTarefa> TarefaServicos { get; set; }
        public List<CustoAdicionalAssociadoTarefa> TarefaCustosAdicionais { get; set; }
        public List<FaturaFull> Faturas { get; set; }
    }
}
