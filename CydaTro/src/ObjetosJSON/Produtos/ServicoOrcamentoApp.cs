/*
 * Holds a service's fields as JSON-shaped properties, but FromJson deserializes straight into
 * Objetos.Servicos, so these properties play no part on that path.
 */
using System;
using CydaTro.Objetos;
using Newtonsoft.Json;


namespace CydaTro.ObjetosJSON.Produtos
{
    public class ServicoOrcamentoApp
    {
        public Guid Id { get; set; }
        public string Titulo { get; set; }
        public double Preco { get; set; }
        public Boolean Ativo { get; set; }
        public Boolean Excluido { get; set; }
        public static Objetos.Servicos FromJson(string J)
        {
            return JsonConvert.DeserializeObject<Objetos.Servicos>(J);
        }
    }
}
