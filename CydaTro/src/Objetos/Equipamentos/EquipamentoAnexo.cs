/*
 * SQLite row for a file attached to an equipment, tied to it by both CodigoAppEquipamento and
 * CodigoEquipamento. The local file at PathAnexo is opened through UtilAnexo. FazDownloadAsyc uses
 * that probe to decide whether the file still has to be fetched. IndicadorCellAsync combines the
 * probe with the Enviando and Recebendo flags to choose the indicator for a list cell.
 */
using System;
using System.Threading.Tasks;
using CydaTro.ParametrosWs;
using CydaTro.Servicos;
using SQLite;
using static Enumeradores;

namespace CydaTro.Objetos.Equipamentos
{
    [Table("tbEquipamentoAnexo")]
    public class EquipamentoAnexo
    {
        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int CodigoApp { get; set; }

        public long Codigo { get; set; }

        public long CodigoDono { get; set; }

        public string UrlAnexo { get; set; }

        public string PathAnexo { get; set; }

        public string NomeAnexo { get; set; }

        public bool Enviando { get; set; }

        public bool Recebendo { get; set; }

        public bool Sync { get; set; }
        public long CodigoAppEquipamento { get; set; }

        public long CodigoEquipamento { get; set; }


        public async Task<System.IO.Stream> AnexoStreamAsync()
        {
            try
            {
                return await UtilAnexo.ObtenhaStreamAsync(this.PathAnexo);
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Attachments without a positive Codigo always give false. Otherwise the local stream is
        /// opened only to test it and is disposed at once; true means it could not be opened.
        /// </summary>
        public async Task<bool> FazDownloadAsyc()
        {
            if (Codigo <= 0)
                return false;
            using (var stream = await AnexoStreamAsync())
                return stream == null;
        }
        /// <summary>
        /// The download check runs first and wins over the flags. For example, Codigo 5 with no
        /// local file and Enviando true gives Download, not Upload.
        /// </summary>
        public async Task<IndicadorCellView> IndicadorCellAsync()
        {
            if (await FazDownloadAsyc())
                return IndicadorCellView.Download;

            if (Enviando)
                return IndicadorCellView.Upload;

            if (Recebendo)
                return IndicadorCellView.Download;

            return IndicadorCellView.Go;
        }

        public EquipamentoAnexo Reload() =>
            ServicoDeEquipamento.Instancia.GetAnexo(this.CodigoApp) ?? this;

    }
}
