/*
 * Holds a download's result: the requested URL, the full local path (stored in Arquivo), a status
 * from Enumeradores.RetornoDownload and the error text. The enum has the same name as the class,
 * so it is written fully qualified.
 */
using System;
using static Enumeradores;

namespace CydaTro.Objetos
{
	public class RetornoDownload
	{
		public RetornoDownload(String Url, String ArquivoFullPath, Enumeradores.RetornoDownload Retorno, String Erro)
		{
			this.Url = Url;
			this.Arquivo = ArquivoFullPath;
			this.Retorno = Retorno;
			this.Erro = Erro;
		}
		public String Url { get; set; }
		public String Arquivo { get; set; }
		public String Erro { get; set; }
		public Enumeradores.RetornoDownload Retorno { get; set; }
	}
}
