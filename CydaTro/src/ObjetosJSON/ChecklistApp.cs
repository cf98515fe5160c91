/*
 * Deserializes one checklist, with its questions and answer items, from a single JSON object and
 * splits it into local records. It produces the Checklist header, a Pergunta per question, an
 * ItemResposta per answer item, and a PerguntaDoChecklist row that links each question to this
 * checklist's Codigo. The three list conversions iterate Perguntas or ItensResposta directly, so
 * those lists must be present in the JSON.
 */
using CydaTro.Objetos;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace CydaTro.ObjetosJSON
{
    public class ChecklistApp
    {
        public long Codigo { get; set; }

        public string Descricao { get; set; }

        public string Cabecalho { get; set; }

        public string Rodape { get; set; }

        public List<PerguntaApp> Perguntas { get; set; }

        public List<ItemRespostaApp> ItensResposta { get; set; }

        public bool VinculadoEquipamento { get; set; }

        public bool EquipamentoObrigatorio { get; set; }

        public bool EhPmoc { get; set; }

        public static ChecklistApp JsonToChecklistApp(string Json)
        {
            return JsonConvert.DeserializeObject<ChecklistApp>(Json);
        }

        /// <summary>
        /// Passes the header fields and the three equipment/PMOC flags. The questions and items are
        /// converted by the methods below.
        /// </summary>
        public Checklist ToChecklist()
        {
            return new Checklist(Codigo, Descricao, Cabecalho, Rodape, VinculadoEquipamento, EquipamentoObrigatorio, EhPmoc);
        }

        /// <summary>
        /// Copies each question's own fields and adds the checklist-level EhPmoc flag, so every
        /// question of one checklist gets the same value. The last argument is a fixed 3 for every
        /// question.
        /// </summary>
        public List<Pergunta> ToListPergunta()
        {
            List<Pergunta> lista = new List<Pergunta>();
            foreach(var item in Perguntas)
                lista.Add(new Pergunta(item.Codigo, item.Descricao, item.SubDescricao, item.TipoResposta, item.Ordem,
                    item.Obrigatoria, item.Periodicidade, EhPmoc, item.IncluirDadosGeograficosNaFoto, 3));

            return lista;
        }

        /// <summary>
        /// Convert.ToInt32 narrows the long Codigo, and it throws OverflowException for a code
        /// above 2147483647.
        /// </summary>
        public List<ItemResposta> ToListItemResposta()
        {
            List<ItemResposta> lista = new List<ItemResposta>();
            foreach(var item in this.ItensResposta)
                lista.Add(new ItemResposta()
                {
                    CodigoItem = Convert.ToInt32(item.Codigo),
                    CodigoPergunta = item.CodigoPergunta,
                    Descricao = item.Descricao,
                    Ordem = item.Ordem
                });

            return lista;
        }

        /// <summary>
        /// Builds one link row per question from this checklist's Codigo, the question's code,
        /// order and required flag, and false as the last argument.
        /// </summary>
        public List<PerguntaDoChecklist> ToListaPerguntaRelacionada()
        {
            List<PerguntaDoChecklist> lista = new List<PerguntaDoChecklist>();
            foreach(var item in Perguntas)
                lista.Add(new PerguntaDoChecklist(Codigo, item.Codigo, item.Ordem, item.Obrigatoria, false));

            return lista;
        }
    }
}
