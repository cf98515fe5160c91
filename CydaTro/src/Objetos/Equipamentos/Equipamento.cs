/*
 * SQLite row for one piece of equipment, stored in tbEquipamento, together with the rules read
 * from it when it is shown or sent. The warranty tag text and colour come from GarantiaInicio and
 * GarantiaFim compared with today. Ownership checks compare codes with UtilAmbiente.UserLogado,
 * and the photo is opened through UtilAnexo. Vinculo gives the kind of holder and
 * CodigoEntidadeVinculado gives which one; toParamWsCadastra splits that pair into a user or
 * client code for the web-service payload.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using CydaTro.ParametrosWs;
using CydaTro.Servicos;
using SQLite;
using static Enumeradores;

namespace CydaTro.Objetos.Equipamentos
{
    [Table("tbEquipamento")]
    public class Equipamento
    {
        /// <summary>
        /// Local key assigned by SQLite and stored in column _Codigo. Codigo below is a separate
        /// value, and it is the one sent as CodigoEquipamento.
        /// </summary>
        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int CodigoApp { get; set; }

        public long Codigo { get; set; }

        public string UrlImagem { get; set; }

        [NotNull]
        public string Nome { get; set; }

        public string Identificador { get; set; }

        public DateTime? DataDeValidade { get; set; }

        public bool Ativo { get; set; }

        public string Descricao { get; set; }

        public long CodigoCategoria { get; set; }

        public long CodigoEquipamentoAssociado { get; set; }

        public long CodigoEntidadeVinculado { get; set; }

        /// <summary>
        /// Read together with CodigoEntidadeVinculado, whose meaning depends on this kind.
        /// </summary>
        public VinculoEquipamento Vinculo { get; set; }

        public string PathFotoTamanhoMax { get; set; }

        /// <summary>
        /// Foto miniatura para lista 
        /// </summary>
        public string PathFotoThumbLista { get; set; }

        /// <summary>
        /// Foto para o card do detalhe do equipamento
        /// </summary>
        public string PathFotoThumbDetalhes { get; set; }


        public bool Sync { get; set; }

        public long CodigoCriador { get; set; }
        public DateTime? GarantiaInicio { get; set; }
        public DateTime? GarantiaFim { get; set; }
        /// <summary>
        /// With both dates, this shows the end date in the current culture's short format. A start
        /// without an end gives Indefinido. Every other case, including an end without a start,
        /// gives an empty string.
        /// </summary>
        public string TextoTagGarantiaStatus
        {
            get
            {
                if (this.GarantiaInicio != null && this.GarantiaFim != null)
                {
                    return "Garantia até: " + GarantiaFim.Value.ToShortDateString();                   
                }
                if (GarantiaInicio != null && GarantiaFim == null)
                    return "Garantia até: Indefinido";

                return "";
            }
        }
        /// <summary>
        /// Covers the same cases as TextoTagGarantiaStatus, comparing whole days. With today 10
        /// Jan, an end of 9 Jan is Red, 10 Jan through 10 Apr is Yellow (the end day itself is not
        /// yet Red), and any later date is Green.
        /// </summary>
        public string CorTagGarantiaStatus
        {
            get
            {

                if (this.GarantiaInicio != null && this.GarantiaFim != null)
                {
                    if (this.GarantiaFim.Value.Date < DateTime.Now.Date)
                        return "Red";

                    if (this.GarantiaFim.Value.Date <= DateTime.Now.AddMonths(3).Date)
                        return "Yellow";

                    return "Green";
                }
                if (GarantiaInicio != null && GarantiaFim == null)
                    return "Gray";

                return "Transparent";
            }
        }
        public bool CriadoPorMim => this.CodigoCriador == UtilAmbiente.UserLogado.Codigo;

        public async Task<Stream> FotoStreamAsync()
        {
            try
            {
                // With no path, this returns null without calling UtilAnexo. Any exception while
                // opening also gives null, so callers must handle a missing photo.
                return string.IsNullOrEmpty(this.PathFotoTamanhoMax) ? null : await UtilAnexo.ObtenhaStreamAsync(this.PathFotoTamanhoMax);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Only the Colaborador link counts; OutroColaborador with the same code gives false.
        /// </summary>
        public bool EquipamentoEstaComigo => Vinculo == VinculoEquipamento.Colaborador && UtilAmbiente.UserLogado.Codigo == this.CodigoEntidadeVinculado;

        public Equipamento Reload() =>
            ServicoDeEquipamento.Instancia.GetEquipamento(this.CodigoApp) ?? this;

        /// <summary>
        /// Colaborador and OutroColaborador both send the linked code as CodigoUserAss, and Cliente
        /// sends it as CodigoClienteAss. Any other link sends 0 in both fields. Local photo paths
        /// are not sent, only UrlImagem.
        /// </summary>
        public ParamWsCadastraEquipamento toParamWsCadastra()
        {
            long CodColab = this.Vinculo == VinculoEquipamento.Colaborador ? this.CodigoEntidadeVinculado : 0;
            if (CodColab == 0)
                CodColab = this.Vinculo == VinculoEquipamento.OutroColaborador ? this.CodigoEntidadeVinculado : 0;
            long CodCliente = this.Vinculo == VinculoEquipamento.Cliente ? this.CodigoEntidadeVinculado : 0;

            return new ParamWsCadastraEquipamento
            {
                Categoria = this.CodigoCategoria,
                CodigoClienteAss = CodCliente,
                CodigoEquipamento = this.Codigo,
                CodigoUserAss = CodColab,
                Descricao = Descricao,
                IDentificador = this.Identificador,
                Nome = this.Nome,
                UrlFoto = UrlImagem
            };
        }
    }
}
