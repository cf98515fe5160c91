/*
 * Maps a product attachment row in tbProdutoAnexo and decides which transfer indicator its list
 * cell shows. AnexoStreamAsync opens the local file, and FazDownloadAsync uses it to tell whether
 * a stored attachment is still missing locally. IndicadorCellAsync ranks that result above the
 * Enviando and Recebendo flags.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using static Enumeradores;
using CydaTro.Servicos;
using SQLite;

namespace CydaTro.Objetos.Produtos
{
    [Table("tbProdutoAnexo")]
    public class ProdutoAnexo
    {
        public ProdutoAnexo()
        {
            Sync = true;
        }

        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int CodigoApp { get; set; }

        public long Codigo { get; set; }
        public int CodigoAppProduto { get; set; }
        public long CodigoProduto { get; set; }
        public long CodigoDono { get; set; }
        public string UrlAnexo { get; set; }
        public string PathAnexo { get; set; }
        public string NomeAnexo { get; set; }
        public bool Enviando { get; set; }
        public bool Recebendo { get; set; }
        public bool Sync { get; set; }

        public async Task<Stream> AnexoStreamAsync()
        {
            try
            {
                return await UtilAnexo.ObtenhaStreamAsync(PathAnexo);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// True only when the attachment has a positive Codigo but no local stream opens. The
        /// stream is disposed at once, and a null stream in the using block is simply skipped.
        /// </summary>
        public async Task<bool> FazDownloadAsync()
        {
            if (Codigo <= 0)
                return false;
            using (var stream = await AnexoStreamAsync())
                return stream == null;
        }

        /// <summary>
        /// Example: Codigo 7 with no local file yields Download even while Enviando is set. Each
        /// call opens the file again.
        /// </summary>
        public async Task<IndicadorCellView> IndicadorCellAsync()
        {
            if (await FazDownloadAsync())
                return IndicadorCellView.Download;
            if (Enviando)
                return IndicadorCellView.Upload;
            if (Recebendo)
                return IndicadorCellView.Download;

            return IndicadorCellView.Go;
        }

        public ProdutoAnexo Reload()
        {
            return ServicoDeProduto.Instancia.GetAnexo(CodigoApp) ?? this;
        }
    }
}
