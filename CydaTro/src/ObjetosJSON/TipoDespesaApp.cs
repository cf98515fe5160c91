/*
 * Carries an expense type received as JSON. FromJson rebuilds it with Newtonsoft.Json, and
 * ToTipoDespesa turns it into the local TipoDespesa, widening the int Tipo to a long.
 */
using CydaTro.Objetos;

namespace CydaTro.ObjetosJSON
{
    public class TipoDespesaApp
    {
        public int Tipo { get; set; }
        public string Descricao { get; set; }

        public TipoDespesaApp(int Tipo, string Descricao)
        {
            this.Tipo = Tipo;
            this.Descricao = Descricao;
        }

        public TipoDespesaApp()
        {

        }

        public static TipoDespesaApp FromJson(string Json)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<TipoDespesaApp>(Json);
        }

        public TipoDespesa ToTipoDespesa()
        {
            return new TipoDespesa((long)Tipo, Descricao);
        }

    }
}
