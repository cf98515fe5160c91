/*
 * Holds a notification with a title, text and link, and round-trips it through JSON with Json.NET.
 */
using System;
using Newtonsoft.Json;

namespace CydaTro.ObjetosJSON
{
    public class CustomNotificacaoVelnevia
    {
        public string Titulo { get; set; }

        public string Texto { get; set; }

        public string Link { get; set; }

        /// <summary>
        /// Serializes all three public properties with default settings, so a null property is
        /// written as a JSON null.
        /// </summary>
        public String ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static CustomNotificacaoVelnevia FromJson(string J)
        {
            return JsonConvert.DeserializeObject<CustomNotificacaoVelnevia>(J);
        }
    }
}
