/*
 * Holds a client as sent in the app's JSON, together with its attachments, notes, quotes,
 * contacts, responsible-user codes and group codes. The To* methods turn it and each nested list
 * into local records. ToCliente uses the logged-in user to work out one flag. ToAnexoCliente and
 * ToAnotacao iterate their lists directly and so need them non-null. ToContatoCliente returns an
 * empty list when Contatos is null.
 */
using CydaTro.ObjetosJSON.Produtos;
using Newtonsoft.Json;
using System.Collections.Generic;
using CydaTro.Objetos;
using CydaTro.Objetos.Produtos;

namespace CydaTro.ObjetosJSON
{
    public class ClienteApp
    {
        /// <summary>
        /// CodigoAbs is stored in Codigo, and Lat and Lng in Latitude and Longitude. Complemento
        /// and Orcamentos are not parameters, so they stay null unless they are assigned later.
        /// </summary>
        public ClienteApp(long CodigoAbs, string Nome, string Endereco, double Lat, double Lng,
            string Contato, string Email, string CPFouCNPJ, long CodigoSegmento,
            string FalarCom, string CargoFalarCom, string Observacao, List<long> ListaResponsaveis, string CodigosGrupoCliente, List<AnexoClienteApp> Anexos,
            List<AnotacaoClienteApp> Anotacoes, List<ContatoClienteApp> Contatos, string codigoExterno)
        {
            this.Codigo = CodigoAbs;
            this.Nome = Nome;
            this.Endereco = Endereco;
            this.Latitude = Lat;
            this.Longitude = Lng;
            this.Contato = Contato;
            this.Email = Email;
            this.CPFouCNPJ = CPFouCNPJ;
            this.CodigoSegmento = CodigoSegmento;
            this.FalarCom = FalarCom;
            this.CargoFalarCom = CargoFalarCom;
            this.Observacao = Observacao;
            this.ListaResponsaveis = ListaResponsaveis;
            this.CodigosGrupoCliente = CodigosGrupoCliente;
            this.Anexos = Anexos;
            this.Anotacoes = Anotacoes;
            this.Contatos = Contatos;
            this.CodigoExterno = codigoExterno;
        }

        public ClienteApp() {
        }

        public long Codigo { get; set; }

        public string Nome { get; set; }

        public string Endereco { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public string Contato { get; set; }

        public string Email { get; set; }

        public string CPFouCNPJ { get; set; }

        public long CodigoSegmento { get; set; }

        public string FalarCom { get; set; }

        public string CargoFalarCom { get; set; }

        public string Observacao { get; set; }

        public string Complemento { get; set; }

        public List<AnexoClienteApp> Anexos { get; set; }

        public List<long> ListaResponsaveis { get; set; }

        public string CodigosGrupoCliente { get; set; }

        public List<AnotacaoClienteApp> Anotacoes { get; set; }

        public List<OrcamentoApp> Orcamentos { get; set; }

        public List<ContatoClienteApp> Contatos { get; set; }

        public string CodigoExterno { get; set; }

        public static ClienteApp JsonToClienteApp(string Json)
        {
            return JsonConvert.DeserializeObject<ClienteApp>(Json);
        }

        /// <summary>
        /// The eighth argument is true only when the logged-in user's code is in ListaResponsaveis.
        /// For example, [4, 7] with user 7 gives true. ListaResponsaveis and
        /// UtilAmbiente.UserLogado must both be set, and a null list throws on Contains.
        /// </summary>
        public Cliente ToCliente()
        {
            return new Cliente(Codigo, Nome, Endereco, Latitude, Longitude, Contato, Email,
                ListaResponsaveis.Contains(UtilAmbiente.UserLogado.Codigo), true, CPFouCNPJ, CodigoSegmento, FalarCom,
                CargoFalarCom, Observacao, Complemento, CodigosGrupoCliente, 0, true, CodigoExterno);
        }

        /// <summary>
        /// Hands the whole Orcamentos list to OrcamentoApp.toOrcamentoFull, which decides how a
        /// null or empty list is handled.
        /// </summary>
        public List<OrcamentoFull> ToOrcamento()
        {
           return OrcamentoApp.toOrcamentoFull(this.Orcamentos);
        }

        /// <summary>
        /// Each AnexoClienteApp is mapped to an AnexoCliente with 0 as the second argument and
        /// true, false as the last two arguments. The local variable shadows the Anexos property,
        /// which is why the loop reads this.Anexos.
        /// </summary>
        public List<AnexoCliente> ToAnexoCliente()
        {
            List<AnexoCliente> Anexos = new List<AnexoCliente>();

            foreach (AnexoClienteApp item in this.Anexos)
            {
                Anexos.Add(new AnexoCliente(item.Codigo, 0, item.CodigoCliente,
                    item.Data, item.Url, item.Nome, item.CodigoDono, item.Extensao, true, false));
            }

            return Anexos;
        }

        /// <summary>
        /// Maps every note to an AnotacaoCliente, passing the user code before the client code and
        /// true as the last argument.
        /// </summary>
        public List<AnotacaoCliente> ToAnotacao()
        {
            List<AnotacaoCliente> Anotacoes = new List<AnotacaoCliente>();

            foreach (AnotacaoClienteApp item in this.Anotacoes)
            {
                Anotacoes.Add(new AnotacaoCliente(item.Codigo, item.CodigoUsuario,
                    item.CodigoCliente, item.Anotacao, item.Data, true));
            }

            return Anotacoes;
        }


        /// <summary>
        /// A null Contatos list returns an empty list instead of throwing. Each contact keeps both
        /// its CodigoAbsoluto and its Guid Id, with 0 in between.
        /// </summary>
        public List<ContatoCliente> ToContatoCliente()
        {
            List<ContatoCliente> contatos = new List<ContatoCliente>();

            if(this.Contatos == null)
                return new List<ContatoCliente>();

            foreach (ContatoClienteApp contato in this.Contatos)
            {
                contatos.Add(new ContatoCliente(contato.CodigoAbsoluto, contato.Id, 0,
                    contato.CodigoCliente, contato.Nome, contato.Email, contato.Telefone, contato.Cargo, true));
            }

            return contatos;
        }
    }
}
