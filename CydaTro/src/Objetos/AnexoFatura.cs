/*
 * Keeps a file attached to an invoice as a local SQLite row, linking the local invoice code and
 * the server's invoice Guid to a file on the device. As with the other attachment types, presence
 * is tested by opening NomeArquivoTemp through UtilAnexo, and the name, download and
 * cell-indicator logic all depend on that result. Reload goes through the invoice service, and
 * ToParamWsAnexoAsync builds the upload parameters.
 */
using CydaTro.ParametrosWs;
using CydaTro.Servicos;
using SQLite;
using System;
using System.IO;
using System.Threading.Tasks;

namespace CydaTro.Objetos
{
    [Table("tbAnexoFatura")]
    public class AnexoFatura
    {
        public AnexoFatura() { }

        /// <summary>
        /// Neither Codigo nor Id is set here: Codigo is assigned on insert, and Id stays Guid.Empty
        /// until it is set, so FazDownloadAsync returns false until then.
        /// </summary>
        public AnexoFatura(int codigoInternoFatura, Guid idFatura, DateTime Data, string Url, string NomeArquivoTemp, long CodigoDono, string Extensao, bool Sync, bool Enviando, string nomeArquivo)
        {
            this.CodigoInternoFatura = codigoInternoFatura;
            this.IdFatura = idFatura;
            DataAnexo = Data;
            this.Url = Url;
            this.NomeArquivoTemp = NomeArquivoTemp;
            this.CodigoDono = CodigoDono;
            this.Extensao = Extensao;
            this.Sync = Sync;
            this.Enviando = Enviando;
            this.NomeArquivo = nomeArquivo;
        }

        /// <summary>
        /// Codigo de controle de anexo passado no id do arquivo
        /// </summary>
        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int Codigo { get; set; }

        /// <summary>
        /// Id do servidor
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Código do fatura associado
        /// </summary>
        public int CodigoInternoFatura { get; set; }

        /// <summary>
        /// Id do fatura associado
        /// </summary>
        public Guid IdFatura { get; set; }

        public DateTime DataAnexo { get; set; }

        public bool Excluido { get; set; }

        public bool Enviando { get; set; }

        public bool Recebendo { get; set; }

        public bool Sync { get; set; }

        public string Url { get; set; }

        public string NomeDonoAnexo { get; set; }

        public string NomeArquivoTemp { get; set; }

        public string NomeArquivo { get; set; }

        public long CodigoDono { get; set; }

        public string Extensao { get; set; }

        /// <summary>
        /// If the stored file cannot be opened, a name is composed instead. With "nota.jpg" and
        /// ".jpg", the result is "nota" + "." + "jpg" = "nota.jpg". With no Extensao, ".file" is
        /// appended.
        /// </summary>
        public async Task<string> ArquivoFullAsync()
        {
            var stream = await AnexoStreamAsync();
            if (stream == null)
            {
                if (!string.IsNullOrEmpty(Extensao))
                {
                    return string.Format("{0}.{1}", NomeArquivoTemp.Replace(Extensao, ""), Extensao.Replace(".", ""));
                }
                return NomeArquivoTemp + ".file";
            }
            return NomeArquivoTemp;
        }

        public bool EnviadoPorMim
        {
            get
            {
                // Zero or negative owner codes are never treated as the logged-in user's.
                return CodigoDono > 0 && CodigoDono.Equals(UtilAmbiente.UserLogado.Codigo);
            }
        }

        public async Task<Stream> AnexoStreamAsync()
        {
            try
            {
                // Every exception is caught, so callers only ever see a stream or null.
                return await UtilAnexo.ObtenhaStreamAsync(NomeArquivoTemp);
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Faz o Download da imagem, caso retorne true, Start download, caso contrario nao faz nada.
        /// </summary>
        /// <returns>se é ou nao necessário download.</returns>
        public async Task<bool> FazDownloadAsync()
        {
            // A download is needed only when the server Id is set and no local stream opens; the
            // stream from the check is disposed.
            bool ret = Id != Guid.Empty;

            if (ret)
                using (var stream = await AnexoStreamAsync())
                    ret = stream == null;

            return ret;
        }

        public async Task<Enumeradores.IndicadorCellView> IndicadorCellAsync()
        {
            // Download is tested first, so it takes precedence over the Upload and receiving
            // states.
            if (await FazDownloadAsync()) return Enumeradores.IndicadorCellView.Download;

            if (Enviando) return Enumeradores.IndicadorCellView.Upload;

            if (Recebendo) return Enumeradores.IndicadorCellView.Download;

            return Enumeradores.IndicadorCellView.Go;
        }

        /// <summary>
        /// Looks up by the local key; a null result keeps the current instance.
        /// </summary>
        public AnexoFatura Reload() => ServicoDeFatura.Instancia.ObtenhaAnexoFatura(Codigo) ?? this;

        /// <summary>
        /// Unlike the client version, no Chave is set. Nome is the file name without its extension,
        /// for example "nota" from "nota.jpg".
        /// </summary>
        public async Task<ParamWsAnexo> ToParamWsAnexoAsync()
        {
            return new ParamWsAnexo
            {
                Url = Url,
                Data = UtilData.DateToDateApi(DataAnexo),
                Nome = System.IO.Path.GetFileNameWithoutExtension(await ArquivoFullAsync())
            };
        }
    }
}
