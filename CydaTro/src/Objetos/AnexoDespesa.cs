using CydaTro.ParametrosWs;
using CydaTro.Servicos;
using SQLite;
using System;
using System.IO;
using System.Threading.Tasks;

namespace CydaTro.Objetos
{
    [Table("tbAnexoDespesa")]
    public class AnexoDespesa
    {
        /// <summary>
        /// Leaves CodigoInternoAnexo at zero for SQLite's AutoIncrement.
        /// </summary>
        public AnexoDespesa(int CodigoInternoDespesa, long CodigoAbsDespesa, string Url, int Rotacao, bool Sync, string NomeArquivoTemp)
        {
            this.CodigoInternoDespesa = CodigoInternoDespesa;
            this.CodigoAbsDespesa = CodigoAbsDespesa;
            this.Url = Url;
            this.Rotacao = Rotacao;
            this.Sync = Sync;
            this.NomeArquivoTemp = NomeArquivoTemp;
        }

        public AnexoDespesa()
        {
        }

        /// <summary>
        /// Codigo de controle de anexo passado no id do arquivo
        /// </summary>
        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int CodigoInternoAnexo { get; set; }

        /// <summary>
        /// Codigo de controle de anexo passado no id do arquivo
        /// </summary>
        public int CodigoInternoDespesa { get; set; }
        /// <summary>
        /// Código do servidor
        /// </summary>
        public long CodigoAbsDespesa { get; set; }

        /// <summary>
        /// Rotacao da imagem para visualização correta
        /// </summary>
        public int Rotacao { get; set; }

        public bool Enviando { get; set; }

        public bool Excluido { get; set; }

        public bool Sync { get; set; }

        public string Url { get; set; }

        public string NomeArquivoTemp { get; set; }

        public string ThumbPath { get; set; }

        /// <summary>
        /// True while no thumbnail path is stored.
        /// </summary>
        public bool GeraThumb
        {
            get
            {
                return string.IsNullOrEmpty(ThumbPath);
            }
        }

        /// <summary>
        /// There is no guard on an empty path here, unlike the absence attachment.
        /// </summary>
        public async Task<System.IO.Stream> AnexoStreamAsync()
        {
            Stream Final = await UtilAnexo.ObtenhaStreamAsync(NomeArquivoTemp);

            return (Final != null) ? Final : await UtilAnexo.ObtenhaStreamAsync(ThumbPath);
        }

        /// <summary>
        /// Faz o Download da imagem, caso retorne true, Start download, caso contrario nao faz nada.
        /// </summary>
        /// <returns>se é ou nao necessário download.</returns>
        public async Task<bool> FazDownloadAsync()
        {
            // A server code of zero or less means a local-only expense, so nothing is downloaded.
            bool ret = CodigoAbsDespesa > 0;

            if (ret)
                using (var stream = await AnexoStreamAsync())
                    ret = stream == null;

            return ret;
        }

        /// <summary>
        /// Looks up by this receipt's own key and falls back to this instance.
        /// </summary>
        public AnexoDespesa Reload() => ServicoDeDespesa.Instancia.ObtenhaAnexo(CodigoInternoAnexo) ?? this;

        public ParamWsAnexo ToParamWsAnexo(string Url)
        {
            return new ParamWsAnexo
            {
                Url = Url,
                Rotacao = Rotacao,
                Chave = CodigoAbsDespesa
            };
        }

        public AppImagem ToAppImagem()
        {
            return new AppImagem
            {
                CaminhoFull = this.NomeArquivoTemp,
                CaminhoThumb = this.NomeArquivoTemp,
                Legenda = "",
                Url = Url,
                Sync = Sync
            };
        }
    }
}
