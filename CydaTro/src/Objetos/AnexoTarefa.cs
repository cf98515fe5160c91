/*
 * Task attachment record stored in the SQLite table tbAnexoTarefa, tracking the local file
 * (NomeArquivoTemp, ThumbPath) alongside its cloud copy (CodigoAbs, Url, Sync). The constructors
 * fill the row, stamp DataAnexo from UtilData.Now and set SyncLegenda to true. File access goes
 * through ValideCaminhoArquivo and AnexoStreamAsync. FazDownloadAsync, CarregarBase64DoStream and
 * IndicadorCellAsync build on them, so a missing local file shows up as a pending download.
 * ToParamWsAnexo and ToAppImagem project the record for the web service and the image viewer, and
 * Reload fetches it again by Codigo.
 */
using CydaTro.ParametrosWs;
using SQLite;
using System;
using System.IO;
using System.Threading.Tasks;

namespace CydaTro.Objetos
{
    [Table("tbAnexoTarefa")]
    public class AnexoTarefa
    {
        /// <summary>
        /// Base64 cache that only CarregarBase64DoStream fills and Anexo64FromFile reads. It is a
        /// field, not a property, so SQLite-net does not store it.
        /// </summary>
        string anexo64FromFile;

        /// <summary>
        /// Splits the path before chaining, so "fotos/a.jpg" gives Extensao ".jpg" and NomeArquivo
        /// "a".
        /// </summary>
        public AnexoTarefa(long CodigoAbs, int CodigoInternoTarefa, long CodigoTarefa, Enumeradores.TipoAnexo TipoAnexo, string Obs, int Rotacao, string Url, long CodigoDono,string Caminho ,bool Sync = false, string NomeArquivoTemp ="" )
            :this(CodigoAbs, CodigoInternoTarefa, CodigoTarefa, TipoAnexo, Obs, Rotacao, Url, CodigoDono, Path.GetExtension(Caminho), Path.GetFileNameWithoutExtension(Caminho), Sync, NomeArquivoTemp)
        {
            // When no temp name is given, the full path itself becomes NomeArquivoTemp, so
            // ValideCaminhoArquivo and AnexoStreamAsync read the file from there.
            if (string.IsNullOrWhiteSpace(NomeArquivoTemp))
                this.NomeArquivoTemp = Caminho;
        }

        public AnexoTarefa(long CodigoAbs, int CodigoInternoTarefa, long CodigoTarefa, Enumeradores.TipoAnexo TipoAnexo, string Obs, int Rotacao, string Url, long CodigoDono, string Extensao, string NomeArquivo, bool Sync = false, string NomeArquivoTemp = "")
        {
            this.CodigoAbs = CodigoAbs;
            this.CodigoInternoTarefa = CodigoInternoTarefa;
            this.CodigoTarefa = CodigoTarefa;
            this.TipoAnexo = TipoAnexo;
            this.Observacao = Obs;
            this.Rotacao = Rotacao;
            // DataAnexo is always the creation moment; no constructor parameter sets it.
            this.DataAnexo = UtilData.Now();
            this.Sync = Sync;
            this.SyncLegenda = true;
            this.Url = Url;
            this.CodigoDono = CodigoDono;
            this.Extensao = Extensao;
            this.NomeArquivo = NomeArquivo;
            this.NomeArquivoTemp = NomeArquivoTemp;

        }

        /// <summary>
        /// SQLite-net needs a parameterless constructor to build rows read from the table.
        /// </summary>
        public AnexoTarefa()
        {

        }

        /// <summary>
        /// Local autoincrement key in column _Codigo. Reload and AppImagem.AtualizeThumb use it to
        /// find this row.
        /// </summary>
        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int Codigo { get; set; }

        /// <summary>
        /// Codigo absoluto
        /// </summary>
        public long CodigoAbs { get; set; }

        /// <summary>
        /// Codigo interno da tarefa
        /// </summary>
        public int CodigoInternoTarefa { get; set; }

        /// <summary>
        /// Codigo tarefa na nuvem
        /// </summary>
        public long CodigoTarefa { get; set; }

        /// <summary>
        /// qual tipo de anexo (foto, video ..)
        /// </summary>
        public Enumeradores.TipoAnexo TipoAnexo { get; set; }

        /// <summary>
        /// legenda da foto, video, audo
        /// </summary>
        public string Observacao { get; set; }

        /// <summary>
        /// grade para rotacionar no sentido horário
        /// </summary>
        public int Rotacao { get; set; }

        /// <summary>
        /// data que o usuário incluiu o anexo
        /// </summary>
        public DateTime DataAnexo { get; set; }

        /// <summary>
        /// indica se o registro esta apto
        /// a ser excluído
        /// </summary>
        public bool Excluido { get; set; }

        /// <summary>
        /// Upload-in-progress flag, read by IndicadorCellAsync after the download check.
        /// </summary>
        public bool Enviando { get; set; }

        /// <summary>
        /// Receive-in-progress flag, checked last in IndicadorCellAsync.
        /// </summary>
        public bool Recebendo { get; set; }

        /// <summary>
        /// sincronizado com a nuvem?
        /// </summary>
        bool _sync { get; set; }
        /// <summary>
        /// sincronizado com a nuvem?
        /// </summary>
        public bool Sync { get; set; }

        public bool SyncLegenda { get; set; }

        /// <summary>
        /// URL na web para recuperar o arquivo
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// nome do aquivo física;ente
        /// </summary>
        public string NomeArquivo { get; set; }

        public string NomeArquivoTemp { get; set; }

        /// <summary>
        /// codigo qu eindetifica lid do anexo
        /// </summary>
        public long CodigoDono { get; set; }

        public string Extensao { get; set; }

        public string ThumbPath { get; set; }

        //Campos referentes a assinatura
        public string Anexo64 { get; set; }

        public string NomeAssinatura { get; set; }

        public string DocumentoAssinatura { get; set; }

        public string Hash { get; set; }

        public DateTime DataExpiracaoEnviando { get; set; }

        /// <summary>
        /// set sync
        /// </summary>
        /// <param name="value"></param>
        public void SetSync(bool value)
        {
            Sync = value;
        }


        /// <summary>
        /// NomeDocumentoFormatado
        /// </summary>
        /// <returns>String</returns>
        public string NomeDocumentoFormatado {
            // With NomeAssinatura and DocumentoAssinatura both set, this yields the formatted name
            // followed by ", CPF: " and the formatted document. Without a name it returns an empty
            // string even when a document is present.
            get
            {
                if (!string.IsNullOrEmpty(NomeAssinatura))
                {
                    var documento = string.IsNullOrEmpty(DocumentoAssinatura) ? "" : $", CPF: {UtilString.FormateCpfOuCnpj(DocumentoAssinatura)}";

                    return $"{UtilString.FormataNome(NomeAssinatura)}{documento}";
                }
                return "";
            }
        }

        public string ArquivoFull
        {
            get
            {
                // A usable temp path wins. Otherwise it builds name.ext with the dots stripped
                // from Extensao, so "a" and ".jpg" give "a.jpg"; Extensao must be non-null in that
                // branch.
                if (ValideCaminhoArquivo())
                    return NomeArquivoTemp;

                if (!string.IsNullOrWhiteSpace(NomeArquivo))
                    return NomeArquivo + "." + Extensao.Replace(".", "");

                return string.Empty;

            }
        }
        public bool EnviadoPorMim
        {
            get {
                return CodigoDono.Equals(UtilAmbiente.UserLogado.Codigo);
            }
        }

        public async Task<Stream> AnexoStreamAsync()
        {
            // Without a temp file name nothing is read, even if ThumbPath is set. The thumbnail is
            // only a fallback when the temp path yields no stream.
            if (!ValideCaminhoArquivo())
                return null;

            var miniFile = await UtilAnexo.ObtenhaStreamAsync(NomeArquivoTemp);
            if (miniFile != null)
                return miniFile;

            return await UtilAnexo.ObtenhaStreamAsync(ThumbPath);
        }

        public async Task<bool> FazDownloadAsync()
        {
            // Only records with a cloud code can need a download; local ones with CodigoAbs 0 or
            // less return false. Otherwise true means no local stream could be opened, and the
            // probe stream is disposed right away.
            var arqinvalido = CodigoAbs > 0;
            if (arqinvalido)
                using (var stream = await AnexoStreamAsync())
                    arqinvalido = stream == null;


            return arqinvalido;
        }


        public string Anexo64FromFile
        {
            get {
                // Returns null instead of the empty cache while a local path exists, which signals
                // that CarregarBase64DoStream has not filled it yet. With no paths at all the raw
                // cache is returned.
                if (string.IsNullOrWhiteSpace(anexo64FromFile) && (!string.IsNullOrWhiteSpace(NomeArquivoTemp) || !string.IsNullOrWhiteSpace(ThumbPath)))
                    return null;

                return anexo64FromFile;
            }
        }

        public async Task CarregarBase64DoStream(bool forcarCarga = true)
        {

            // When forcarCarga is false, an existing cache is kept. The default, true, rereads the
            // file every time.
            if (string.IsNullOrWhiteSpace(anexo64FromFile) || forcarCarga)
            {
                using (MemoryStream Mstr = new MemoryStream())
                {
                    var stream = await AnexoStreamAsync();

                    // With no stream available, the cache keeps its previous value.
                    if (stream == null)
                        return;

                    stream.CopyTo(Mstr);
                    byte[] bytes = Mstr.ToArray();

                    anexo64FromFile = Convert.ToBase64String(bytes);

                }

            }
        }

        public ParamWsAnexo ToParamWsAnexo()
        {
            // Chave carries the cloud task code, not the local one, and Tipo carries the enum's
            // integer value.
            return new ParamWsAnexo
            {
                Chave = CodigoTarefa,
                Data = UtilData.DateToDateApi(DataAnexo),
                Descricao = this.Observacao,
                Extensao = Extensao,
                Nome = NomeArquivo,
                Rotacao = Rotacao,
                Tipo = (int)TipoAnexo,
                Url = Url,

            };
        }

        public async Task<Enumeradores.IndicadorCellView> IndicadorCellAsync()
        {
            // A pending download outranks the upload and receive flags. Go is returned only when
            // the file is local and no transfer is flagged.
            var pendenteDownload = await FazDownloadAsync();
            if (pendenteDownload)
                return Enumeradores.IndicadorCellView.Download;

            if (Enviando)
                return Enumeradores.IndicadorCellView.Upload;

            if (Recebendo)
                return Enumeradores.IndicadorCellView.Download;

            return Enumeradores.IndicadorCellView.Go;
        }

        public AnexoTarefa Reload()
        {
            // Falls back to this same instance when the service finds no row for Codigo.
            return CydaTro.Servicos.ServicoDeTarefa.ObtenhaServico().ObtenhaAnexo(this.Codigo) ?? this;
        }

        public AppImagem ToAppImagem()
        {
            // ImagemOrigem keeps a back-reference so AppImagem.FacaDownload and AtualizeThumb can
            // route by origin type.
            return new AppImagem()
            {
                ImagemOrigem = this,
                CaminhoFull = ArquivoFull,
                CaminhoThumb = ThumbPath,
                Legenda = this.Observacao,
                Url = this.Url,
                Sync = this.Sync
            };
        }

        public bool ValideCaminhoArquivo()
        {
            // True only when NomeArquivoTemp has a non-blank file name part. Null, empty or a path
            // ending in a separator gives false.
            return !string.IsNullOrWhiteSpace(Path.GetFileNameWithoutExtension(NomeArquivoTemp));
        }

    }
}
