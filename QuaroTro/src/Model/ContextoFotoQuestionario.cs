using Newtonsoft.Json;

namespace CydaTro.Objetos
{
    /// <summary>
    /// Pergunta de questionário para a qual a foto está sendo tirada (vai em ContextoFoto.ObjetoJson)
    /// </summary>
    public class ContextoFotoQuestionario
    {
        public int CodigoEquipamento { get; set; }
        public long CodigoQuestionario { get; set; }
        public string IdItem { get; set; }

        public string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
