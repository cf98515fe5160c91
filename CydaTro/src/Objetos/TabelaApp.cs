/*
 * Maps a table name, held in name, to the record type behind that table, so callers can act on a
 * table known only by its name. Tipo compares name against a fixed list of thirteen table names,
 * ignoring case under the current culture. It returns null for any other name, including a null
 * name.
 */
using System;

namespace CydaTro.Objetos
{
    public class TabelaApp
    {
        public TabelaApp()
        {
           
        }

        //Valor da Tabela
        public string name { get; set; }

        //Retorna o tipo da tabela para realizar
        //alterações com base na mesma
        public Type Tipo
        {
            get
            {
                // For example "TBTAREFA" and "tbTarefa" both yield typeof(Tarefa). Tables such as
                // tbServicos or tbTag are not listed and yield null, so a table needs its own
                // branch here before Tipo recognises it.
                if (String.Equals(name, "tbAmbiente", StringComparison.CurrentCultureIgnoreCase))
                    return typeof(Ambiente);
                else if (String.Equals(name, "tbAnexoCliente", StringComparison.CurrentCultureIgnoreCase))
                    return typeof(AnexoCliente);
                else if (String.Equals(name, "tbAnexoDespesa", StringComparison.CurrentCultureIgnoreCase))
                    return typeof(AnexoDespesa);
                else if (String.Equals(name, "tbAnexoTarefa", StringComparison.CurrentCultureIgnoreCase))
                    return typeof(AnexoTarefa);
                else if (String.Equals(name, "tbAnotacaoCliente", StringComparison.CurrentCultureIgnoreCase))
                    return typeof(AnotacaoCliente);
                else if (String.Equals(name, "tbDespesa", StringComparison.CurrentCultureIgnoreCase))
                    return typeof(Despesa);
                else if (String.Equals(name, "tbExcessao", StringComparison.CurrentCultureIgnoreCase))
                    return typeof(Excessao);
                else if (String.Equals(name, "tbGps", StringComparison.CurrentCultureIgnoreCase))
                    return typeof(Gps);
                else if (String.Equals(name, "tbMensagemGrupo", StringComparison.CurrentCultureIgnoreCase))
                    return typeof(MensagemGrupo);
                else if (String.Equals(name, "tbMensagemPrivada", StringComparison.CurrentCultureIgnoreCase))
                    return typeof(MensagemPrivada);
                else if (String.Equals(name, "tbRegistroEmailTarefa", StringComparison.CurrentCultureIgnoreCase))
                    return typeof(RegistroEmailTarefa);
                else if (String.Equals(name, "tbTagTarefa", StringComparison.CurrentCultureIgnoreCase))
                    return typeof(TagTarefa);
                else if (String.Equals(name, "tbTarefa", StringComparison.CurrentCultureIgnoreCase))
                    return typeof(Tarefa);
                else
                    return null;
            }
        }

        public Ambiente Amb
        {
            get { return null; }
        }
    }
}
