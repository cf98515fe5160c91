using Newtonsoft.Json;

namespace CydaTro.ObjetosJSON
{
    /// <summary>
    /// Tag exchanged with the server.
    /// </summary>
    public class TagApp
    {
        #region PROPRIEDADES

        public long Codigo { get; set; }

        public string Descricao { get; set; }

        #endregion

        #region MÉTODOS

        /// <summary>
        /// Converte um Json para um objeto TagApp
        /// </summary>
        /// <param name="Json">Json da tag</param>
        /// <returns></returns>
        public static TagApp JsonToTag(string Json)
        {
            return JsonConvert.DeserializeObject<TagApp>(Json);
        }


        /// <summary>
        /// Only code and description go to the local tag.
        /// </summary>
        public Objetos.Tag ToTag()
        {
            return new Objetos.Tag(Codigo, Descricao);
        }
        #endregion
    }
}
