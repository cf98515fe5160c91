/*
 * Keeps a file attached to a client as a local SQLite row, linking the local client, the server's
 * codes and a file on the device. Whether the file is present is decided by opening
 * NomeArquivoTemp through UtilAnexo, and ArquivoFullAsync, FazDownloadAsync and IndicadorCellAsync
 * all build on that check. Reload re-reads the row through the client service, and
 * ToParamWsAnexoAsync packs the attachment for the web service.
 */
using CydaTro.ParametrosWs;
using CydaTro.Servicos;
using SQLite;
using System;
using System.IO;
using System.Threading.Tasks;

namespace CydaTro.Objetos
{
    [Table("tbAnexoCliente")]
    public class AnexoCliente
    {
        public AnexoCliente() { }

        /// <summary>
        /// Codigo is not set here; as the AutoIncrement primary key it gets its value when the row
        /// is inserted.
        /// </summary>
        public AnexoCliente(long CodigoAbs, int CodigoInternoCliente, long CodigoAbsCliente, DateTime Data, string Url, string NomeArquivoTemp, long CodigoDono, string Extensao, bool Sync, bool Enviando)
        {
            this.CodigoAbs = CodigoAbs;
            this.CodigoInternoCliente = CodigoInternoCliente;
            this.CodigoAbsCliente = CodigoAbsCliente;
            DataAnexo = Data;
            this.Url = Url;
            this.NomeArquivoTemp = NomeArquivoTemp;
            this.CodigoDono = CodigoDono;
            this.Extensao = Extensao;
            this.Sync = Sync;
            this.Enviando = Enviando;
        }

        /// <summary>
        /// Codigo de controle de anexo passado no id do arquivo
        /// </summary>
        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int Codigo { get; set; }

        /// <summary>
        /// Código do servidor
        /// </summary>
        public long CodigoAbs { get; set; }

        /// <summary>
        /// Código do cliente associado
        /// </summary>
        public int CodigoInternoCliente { get; set; }

        /// <summary>
        /// Código do cliente associado
        /// </summary>
        public long CodigoAbsCliente { get; set; }

        public DateTime DataAnexo { get; set; }

        public bool Excluido { get; set; }

        public bool Enviando { get; set; }

        public bool Recebendo { get; set; }

        public bool Sync { get; set; }

        public string Url { get; set; }

        public string NomeArquivoTemp { get; set; }

        public long CodigoDono { get; set; }

        public string Extensao { get; set; }

        /// <summary>
        /// When the local file does not open, a name is built from NomeArquivoTemp and Extensao.
        /// With "foto.pdf" and ".pdf", every ".pdf" is removed and "pdf" is appended again, giving
        /// "foto.pdf". With an empty Extensao, ".file" is added instead.
        /// </summary>
        public async Task<string> ArquivoFullAsync()
        {
            Stream stream = await AnexoStreamAsync();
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
                // An owner code of zero or below never counts as the logged-in user's.
                return CodigoDono > 0 && CodigoDono.Equals(UtilAmbiente.UserLogado.Codigo);
            }
        }

        public async Task<Stream> AnexoStreamAsync()
        {
            try
            {
                // Any exception while opening is swallowed, so a read failure returns null just as
                // a missing file does.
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
            // A download is wanted only for attachments the server knows (CodigoAbs above zero)
            // whose file does not open locally; the stream opened for the check is disposed at
            // once.
            bool ret = CodigoAbs > 0;

            if (ret)
                using (var stream = await AnexoStreamAsync())
                    ret = stream == null;

            return ret;
        }

        public async Task<Enumeradores.IndicadorCellView> IndicadorCellAsync()
        {
            // The checks run in order, so a pending download is shown ahead of Enviando and
            // Recebendo.
            if (await FazDownloadAsync()) return Enumeradores.IndicadorCellView.Download;

            if (Enviando) return Enumeradores.IndicadorCellView.Upload;

            if (Recebendo) return Enumeradores.IndicadorCellView.Download;

            return Enumeradores.IndicadorCellView.Go;
        }

        /// <summary>
        /// Re-reads the row by its local key; if the service returns null, this same instance is
        /// kept.
        /// </summary>
        public AnexoCliente Reload() => ServicoDeCliente.ObtenhaServico().ObtenhaAnexoCliente(Codigo) ?? this;

        /// <summary>
        /// Nome is the ArquivoFullAsync result without its extension, so "foto.pdf" becomes "foto";
        /// Chave carries the client's server code.
        /// </summary>
        public async Task<ParamWsAnexo> ToParamWsAnexoAsync()
        {
            return new ParamWsAnexo
            {
                Chave = CodigoAbsCliente,
                Url = Url,
                Data = UtilData.DateToDateApi(DataAnexo),
                Nome = Path.GetFileNameWithoutExtension(await ArquivoFullAsync())
            };
        }
    }
}
