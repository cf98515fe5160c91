/*
 * Carries a task pause reason from the server; fromJson reads it, and toMotivo copies it into a
 * MotivoPausaTarefa with CodigoApp 0.
 */
using CydaTro.Objetos;
using Newtonsoft.Json;

namespace CydaTro.ObjetosJSON
{
    public class MotivoPausaTarefaApp
    {
        public long Codigo { get; set; }
        public string Descricao { get; set; }
        public bool Ativo { get; set; }
        public MotivoPausaTarefa toMotivo()
        {
            return new MotivoPausaTarefa
            {
                Codigo = Codigo,
                Ativo = Ativo,
                Descricao = Descricao,
                CodigoApp = 0
            };
        }
        public static MotivoPausaTarefaApp fromJson(string Json)
        {
            // Blank or whitespace-only input returns null without calling the deserializer, so
            // callers must check for null.
            if (string.IsNullOrWhiteSpace(Json))
                return null;
            else
                return JsonConvert.DeserializeObject<MotivoPausaTarefaApp>(Json);
        }
    }
}
