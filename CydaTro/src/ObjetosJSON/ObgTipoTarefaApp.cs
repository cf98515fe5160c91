/*
 * Holds a code, a task type, an integer value and an observation, all set through the single
 * constructor.
 */
using CydaTro.Objetos;

namespace CydaTro.ObjetosJSON
{
    public class ObgTipoTarefaApp
    {
        /// <summary>
        /// With no parameterless constructor, Json.NET matches JSON keys to these parameter names
        /// when deserializing.
        /// </summary>
        public ObgTipoTarefaApp(long Codigo,
                                int TipoTarefa,
                                int Valor,
                                string Observacao)
        {
            this.Codigo = Codigo;
            this.TipoTarefa = TipoTarefa;
            this.Valor = Valor;
            this.Observacao = Observacao;
        }

        public long Codigo { get; set; }

        public int TipoTarefa { get; set; }

        public int Valor { get; set; }

        public string Observacao { get; set; }
    }
}
