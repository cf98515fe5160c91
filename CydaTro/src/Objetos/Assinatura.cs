using CydaTro;
using CydaTro.Servicos;
using Newtonsoft.Json;
using System;

namespace CydaTro.Objetos
{
    public class Assinatura
    {
        /// <summary>
        /// Caminho do arquivo png
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Nome do cliente que esta assinando
        /// </summary>
        public string Nome { get; set; }

        /// <summary>
        /// CPF/CNPJ do cliente se possivel
        /// </summary>
        public string Documento { get; set; }

        public string toJson()
        {
            // Path is always blanked in the JSON, so only the signer's name and document are
            // written.
            return JsonConvert.SerializeObject(new Assinatura { Path = "", Nome = this.Nome, Documento = this.Documento });
        }


        /// <summary>
        /// NomeDocumentoFormatado
        /// </summary>
        /// <returns>String</returns>
        public string NomeDocumentoFormatado
        {
            get
            {
                if (!string.IsNullOrEmpty(Nome))
                {
                    var documento = string.IsNullOrEmpty(Documento) ? "" : $", CPF: {UtilString.FormateCpfOuCnpj(Documento)}";

                    return $"{UtilString.FormataNome(Nome)}{documento}";
                }
                return "";
            }
        }
    }
}
