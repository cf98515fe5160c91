/*
 * Carries one attachment as plain settable properties: its code, rotation, date, URL, description,
 * type, owner code, extension and file name.
 */
using System;

namespace CydaTro.ObjetosJSON
{
    public class AnexoApp
    {
        public long CodigoAnexo { get; set; }
        public int Rotacao { get; set; }
        public DateTime DataAnexo { get; set; }
        public string Url { get; set; }
        public string Descricao { get; set; }
        public int TipoAnexo { get; set; }
        public long CodigoDono { get; set; }
        public string Extensao { get; set; }

        public string NomeArquivo { get; set; }


        /// <summary>
        /// The parameters share the property names and shadow them, so the this. prefix is needed.
        /// Without it each line would assign a parameter to itself and leave the property unset.
        /// </summary>
        public AnexoApp(long CodigoAnexo, int Rotacao, DateTime DataAnexo, string Url,
            string Descricao, int TipoAnexo, long CodigoDono, string Extensao, string NomeArquivo)
        {
            this.CodigoAnexo = CodigoAnexo;
            this.Rotacao = Rotacao;
            this.DataAnexo = DataAnexo;
            this.Url = Url;
            this.Descricao = Descricao;
            this.TipoAnexo = TipoAnexo;
            this.CodigoDono = CodigoDono;
            this.Extensao = Extensao;
            this.NomeArquivo = NomeArquivo;
        }

        /// <summary>
        /// Lets callers create an empty instance and then fill the properties one at a time.
        /// </summary>
        public AnexoApp() { }
    }
}
