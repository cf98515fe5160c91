using CydaTro.ParametrosWs;
using CydaTro.Servicos;
using SQLite;
using System;
using System.IO;
using System.Threading.Tasks;

namespace CydaTro.Objetos
{
    [Table("tbAnexoAusenciaTarefa")]
    public class AnexoAusenciaTarefa
    {
        /// <summary>
        /// Leaves CodigoInternoAnexo at zero so that SQLite assigns it on insert.
        /// </summary>
        public AnexoAusenciaTarefa(Guid id, int codigoInternoAusencia, Guid ausenciaId, int rotacao, Enumeradores.TipoAnexo tipoAnexo, string url, string nomeArquivoTemp, string nomeArquivo, DateTime dataCadastro, string extensao, bool sync)
        {
            Id = id;
            CodigoInternoAusencia = codigoInternoAusencia;
            AusenciaId = ausenciaId;
            Rotacao = rotacao;
            TipoAnexo = tipoAnexo;
            Sync = sync;
            UrlAnexo = url;
            NomeArquivoTemp = nomeArquivoTemp;
            NomeArquivo = nomeArquivo;
            Extensao = extensao;
            DataCadastro = dataCadastro;
        }

        public AnexoAusenciaTarefa()
        {
        }

        /// <summary>
        /// Codigo de controle de anexo passado no id do arquivo
        /// </summary>
        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int CodigoInternoAnexo { get; set; }

        public Guid Id { get; set; }

        /// <summary>
        /// Codigo de controle de anexo passado no id do arquivo
        /// </summary>
        public int CodigoInternoAusencia { get; set; }

        /// <summary>
        /// Código do serviço de ausência do servidor
        /// </summary>
        public Guid AusenciaId { get; set; }

        /// <summary>
        /// Rotacao da imagem para visualização correta
        /// </summary>
        public int Rotacao { get; set; }

        /// <summary>
        /// Indica o tipo de anexo em questão
        /// </summary>
        public Enumeradores.TipoAnexo TipoAnexo { get; set; }

        public bool Enviando { get; set; }

        public bool Excluido { get; set; }

        public bool Sync { get; set; }

        public string UrlAnexo { get; set; }

        public string NomeArquivo { get; set; }

        public string Extensao { get; set; }

        /// <summary>
        /// Arquivo interno
        /// </summary>
        public string NomeArquivoTemp { get; set; }

        public DateTime DataCadastro { get; set; }

        /// <summary>
        /// Caminho do thumb
        /// </summary>
        public string ThumbPath { get; set; }

        // Campo que indica que o anexo está sendo baixado
        public bool Recebendo { get; set; }

        /// <summary>
        /// Returns null when NomeArquivoTemp has no usable file name. Otherwise it falls back to
        /// the thumbnail when the full file does not open.
        /// </summary>
        public async Task<Stream> AnexoStreamAsync()
        {
            if (!ValideCaminhoArquivo()) return null;

            Stream Final = await UtilAnexo.ObtenhaStreamAsync(NomeArquivoTemp);

            return (Final != null) ? Final : await UtilAnexo.ObtenhaStreamAsync(ThumbPath);
        }

        /// <summary>
        /// Faz o Download da imagem, caso retorne true, Start download, caso contrario nao faz nada.
        /// </summary>
        /// <returns>se é ou nao necessário download.</returns>
        public async Task<bool> FazDownloadAsync()
        {
            // An empty AusenciaId means the absence was never on the server, so there is nothing
            // to download.
            bool ret = AusenciaId != Guid.Empty;

            if (ret)
                using (var stream = await AnexoStreamAsync())
                    ret = stream == null;

            return ret;
        }

        /// <summary>
        /// Looks up by this attachment's own key, and keeps this instance when nothing is found.
        /// </summary>
        public AnexoAusenciaTarefa Reload() => ServicoDeAusencia.Instancia.ObtenhaAnexo(CodigoInternoAnexo) ?? this;

        public ParamWsAnexo ToParamWsAnexo(string Url)
        {
            return new ParamWsAnexo
            {
                Url = Url,
                Rotacao = Rotacao
            };
        }

        public AppImagem ToAppImagem()
        {
            return new AppImagem
            {
                CaminhoFull = NomeArquivoTemp,
                CaminhoThumb = NomeArquivoTemp,
                Legenda = "",
                Url = UrlAnexo,
                Sync = Sync
            };
        }
        /// <summary>
        /// A null, empty or extension-only path counts as invalid.
        /// </summary>
        public bool ValideCaminhoArquivo() => !string.IsNullOrWhiteSpace(Path.GetFileNameWithoutExtension(NomeArquivoTemp));

        public string ArquivoFull
        {
            get
            {
                if (ValideCaminhoArquivo()) return NomeArquivoTemp;
                else if(!string.IsNullOrWhiteSpace(NomeArquivo)) return NomeArquivo + '.' + Extensao.Replace(".", "");
                return string.Empty;
            }
        }

        public async Task<Enumeradores.IndicadorCellView> IndicadorCellAsync()
        {
            // Order matters: a missing file shows Download even while an upload is in flight.
            if (await FazDownloadAsync()) return Enumeradores.IndicadorCellView.Download;
            if (Enviando) return Enumeradores.IndicadorCellView.Upload;
            if (Recebendo) return Enumeradores.IndicadorCellView.Download;
            return Enumeradores.IndicadorCellView.Go;
        }
    }
}
