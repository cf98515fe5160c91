using CydaTro.ParametrosWs;
using CydaTro.Servicos;
using SQLite;
using System.Collections.Generic;
using System.Globalization;

namespace CydaTro.Objetos
{
    [Table("tbCliente")]
    public class Cliente
    {
        public Cliente()
        {
        }

        /// <summary>
        /// Argument order of ClienteApp.ToCliente and the new-client screen.
        /// </summary>
        public Cliente(long CodigoAbsoluto, string Nome, string Endereco, double Latitude, double Longitude, string Contato, string Email,
            bool MeuCliente, bool Sync, string CPFouCnpj, long CodigoSegmento, string FalarCom, string CargoFalarCom, string Observacao,
            string Complemento, string CodigosGrupoCliente, long CodigoGrupoEscolhido, bool SyncEdicao, string CodigoExterno = null)
        {
            this.CodigoAbsoluto = CodigoAbsoluto;
            this.Nome = Nome;
            this.Endereco = Endereco;
            this.Latitude = Latitude;
            this.Longitude = Longitude;
            this.Contato = Contato;
            this.Email = Email;
            this.MeuCliente = MeuCliente;
            this.Sync = Sync;
            this.CPFouCnpj = CPFouCnpj;
            this.CodigoSegmento = CodigoSegmento;
            this.FalarCom = FalarCom;
            this.CargoFalarCom = CargoFalarCom;
            this.Observacao = Observacao;
            this.Complemento = Complemento;
            this.CodigosGrupoCliente = CodigosGrupoCliente;
            this.CodigoGrupoEscolhido = CodigoGrupoEscolhido;
            this.SyncEdicao = SyncEdicao;
            this.CodigoExterno = CodigoExterno;
        }

        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int CodigoInterno { get; set; }

        /// <summary>
        /// Server code; 0 while the client was not sent.
        /// </summary>
        public long CodigoAbsoluto { get; set; }
        public string Nome { get; set; }
        public string Endereco { get; set; }
        public string Complemento { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string Contato { get; set; }
        public string Email { get; set; }
        public bool MeuCliente { get; set; }
        public bool Sync { get; set; }
        public bool SyncEdicao { get; set; }
        public string CPFouCnpj { get; set; }
        public long CodigoSegmento { get; set; }
        public string FalarCom { get; set; }
        public string CargoFalarCom { get; set; }
        public string Observacao { get; set; }
        public string CodigosGrupoCliente { get; set; }
        public long CodigoGrupoEscolhido { get; set; }
        public string CodigoExterno { get; set; }

        /// <summary>
        /// Meters from the last position, set when the list is sorted by distance.
        /// </summary>
        [Ignore]
        public double Distancia { get; set; }

        [Ignore]
        public List<ContatoCliente> ContatosToSalve { get; set; }

        [Ignore]
        public bool CadastroCompleto => !string.IsNullOrWhiteSpace(Endereco) && Latitude != 0 && Longitude != 0;

        [Ignore]
        public bool GeoLocalizacaoOK => Latitude != 0 && Longitude != 0;

        [Ignore]
        public string NomeFormatado => UtilString.FormataNome(Nome);

        [Ignore]
        public string NomeParaNavegacao => NomeFormatado;

        [Ignore]
        public string FalarComFormatado => UtilString.FormataNome(FalarCom);

        [Ignore]
        public string EnderecoFormatado => string.IsNullOrWhiteSpace(Complemento) ? Endereco : $"{Endereco}, {Complemento}";

        [Ignore]
        public string EnderecoToSave => Endereco;

        [Ignore]
        public bool ehCpf => UtilString.ApenasNumeros(CPFouCnpj).Length <= 11;

        [Ignore]
        public string CpfCnpjFormatado => UtilString.FormateCpfOuCnpj(CPFouCnpj);

        public Cliente Reload() => (CodigoInterno > 0 ? ServicoDeCliente.ObtenhaServico().ObtenhaCliente(CodigoInterno) : ServicoDeCliente.ObtenhaServico().ObtenhaCliente(CodigoAbsoluto)) ?? this;

        public ParamWsCliente ToParamWsCliente()
        {
            return new ParamWsCliente
            {
                AppKey = "YOUR_APP_KEY",
                CodigoUser = UtilAmbiente.UserLogado.Codigo,
                CodigoCliente = CodigoAbsoluto,
                NomeCliente = Nome,
                Endereco = Endereco,
                Complemento = Complemento,
                Contato = Contato,
                Email = Email,
                Latitude = Latitude,
                Longitude = Longitude,
                CPFouCnpj = CPFouCnpj
            };
        }

        public ParamWsNovoCliente ToParamNovoCliente()
        {
            return new ParamWsNovoCliente
            {
                Nome = Nome,
                Contato = Contato,
                Endereco = Endereco,
                Latitude = Latitude.ToString(CultureInfo.InvariantCulture),
                Longitude = Longitude.ToString(CultureInfo.InvariantCulture),
                Segmento = CodigoSegmento,
                Complemento = Complemento,
                Grupo = CodigoGrupoEscolhido,
                CPFouCnpj = CPFouCnpj
            };
        }
    }
}
