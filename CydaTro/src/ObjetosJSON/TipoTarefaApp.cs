/*
 * Carries a task type received as JSON, with its list of obligations. FromJson rebuilds it,
 * ToTipoTarefa builds the local TipoTarefa from the scalar fields, and ToListObrigacao builds the
 * obligations separately.
 */
using System;
using System.Collections.Generic;

namespace CydaTro.ObjetosJSON
{
    public class TipoTarefaApp
    {
        public long Codigo { get; set; }
        public string Descricao { get; set; }
        public DateTime TempoPadrao { get; set; }
        public long ChecklistPadrao { get; set; }
        public bool Ativo { get; set; }
        public List<ObgTipoTarefaApp> Obrigacoes { get; set; }

        public TipoTarefaApp(long Codigo, string Descricao, DateTime TempoPadrao, long CheckListPadrao, List<ObgTipoTarefaApp> Obrigacoes, bool ativo)
        {
            this.Codigo = Codigo;
            this.Descricao = Descricao;
            this.TempoPadrao = TempoPadrao;
            this.ChecklistPadrao = CheckListPadrao;
            this.Obrigacoes = Obrigacoes;
            this.Ativo = ativo;
        }

        /// <summary>
        /// Newtonsoft.Json uses this public parameterless constructor in FromJson.
        /// </summary>
        public TipoTarefaApp()
        {

        }

        public static TipoTarefaApp FromJson(string Json)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<TipoTarefaApp>(Json);
        }

        public Objetos.TipoTarefa ToTipoTarefa()
        {
            return new Objetos.TipoTarefa(this.Codigo, this.Descricao, this.TempoPadrao, this.ChecklistPadrao, Ativo);
        }

        /// <summary>
        /// Obrigacoes must be non-null, since foreach over null throws. Each obligation keeps its
        /// own TipoTarefa code, and the list keeps the input order.
        /// </summary>
        public List<Objetos.ObgTipoTarefa> ToListObrigacao()
        {
            var lista = new List<Objetos.ObgTipoTarefa>();

            foreach (ObgTipoTarefaApp O in Obrigacoes)
            {
                lista.Add(new Objetos.ObgTipoTarefa(O.Codigo, O.TipoTarefa, O.Valor, O.Observacao));
            }

            return lista;
        }

    }

}
