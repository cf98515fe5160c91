/*
 * Resposta is a stored answer to a checklist question in tbResposta. It is keyed by checklist,
 * question, task (server and internal codes), item id and, optionally, equipment, and it holds
 * either answer text or photo paths. Its methods read photo streams through UtilAnexo, match the
 * answer against a search filter, map it to the web-service parameter, and parse signature JSON
 * from Observacao. Screen-only properties derive an answered state, a colour and a photo grouping
 * key. RespostaRegistro repeats the same columns in tbresposta_registros, adding its own
 * auto-increment key and an operation with its date.
 */
using CydaTro.Servicos;
using CydaTro.Utilidades;
using Newtonsoft.Json;
using SQLite;
using System;
using System.IO;
using System.Threading.Tasks;

namespace CydaTro.Objetos
{
    [SQLite.Table("tbResposta")]
    public class Resposta
    {
        #region Construtores
        /// <summary>
        /// The parameter named Resposta is stored in DescricaoResposta and IDItem in Id. Sync
        /// defaults to false, while Excluida, FoiEditada and the photo paths keep their defaults.
        /// </summary>
        public Resposta(long CodigoChecklist, long CodPergunta, long CodTarefaAbs, int CodTarefaInterno, string Resposta
                       , DateTime Data, string IDItem, string Observacao, long CodigoEquipamento, int CodigoEquipamentoApp, bool Sync = false)
        {
            this.CodigoCheckList = CodigoChecklist;
            this.CodigoPergunta = CodPergunta;
            this.CodigoTarefaAbs = CodTarefaAbs;
            this.CodigoTarefaInterno = CodTarefaInterno;
            this.DescricaoResposta = Resposta;
            this.Id = IDItem;
            this.Data = Data;
            this.Observacao = Observacao;
            this.Sync = Sync;
            this.CodigoEquipamento = CodigoEquipamento;
            this.CodigoEquipamentoApp = CodigoEquipamentoApp;
        }

        public Resposta()
        {
        }
        #endregion

        #region Propriedades
        public long CodigoCheckList { get; set; }
        public long CodigoPergunta { get; set; }
        public long CodigoTarefaAbs { get; set; }
        public int CodigoTarefaInterno { get; set; }
        public long CodigoEquipamento { get; set; }
        public int CodigoEquipamentoApp { get; set; }
        public string DescricaoResposta { get; set; }
        public bool Enviando { get; set; }
        public DateTime Data { get; set; }
        public bool Sync { get; set; }
        public bool Excluida { get; set; }
        public bool FoiEditada { get; set; }
        public string Id { get; set; }
        public string Observacao { get; set; }
        public string PathFoto { get; set; }
        public string PathFotoThumb { get; set; }
        public int SequencialFoto { get; set; }
        public int Rotacao { get; set; }
        [SQLite.Ignore]
        public bool IsLoadPicture { get; set; }
        [Obsolete("Utilize o campo Id")]
        public int IdDoItem { get; set; }
        public DateTime DataExpiracaoEnviando { get; set; }
        #endregion

        #region Metodos
        /// <summary>
        /// Falls back to the thumbnail when the full photo stream comes back null. Exceptions are
        /// not caught here, unlike FotoStreamAsync.
        /// </summary>
        public async Task<Stream> RespostaFotoStreamAsync()
        {
            var foto = await UtilAnexo.ObtenhaStreamAsync(PathFoto);
            return foto != null ? foto : await UtilAnexo.ObtenhaStreamAsync(PathFotoThumb);
        }
        /// <summary>
        /// Matches when the accent-stripped, lowercased answer text contains the accent-stripped,
        /// lowercased filter. If the question is missing or the answer empty, only the empty-text
        /// case is compared. Any exception returns false, such as a non-numeric answer on a type 6
        /// question.
        /// </summary>
        public bool FiltraResposta(string Filtro)
        {
            try
            {
                Pergunta pergunta = ServicoDeChecklist.ObtenhaServico().ObtenhaPergunta(CodigoPergunta);
                string txt_resposta = "";

                if (pergunta != null && !string.IsNullOrEmpty(this.DescricaoResposta))
                {
                    // Type 6 answers store a numeric item code, so the item's description is
                    // compared instead of the raw code.
                    if (pergunta.TipoResposta == 06)
                    {
                        var ret = ServicoDeChecklist.ObtenhaServico().ObtenhaItemResposta(Convert.ToInt32(this.DescricaoResposta));
                        txt_resposta = ret.Descricao.ToLower();
                    }
                    else
                    {
                        txt_resposta = this.DescricaoResposta.ToLower();
                    }
                }
                Filtro = UtilString.RemovaAcento(Filtro).ToLower();
                txt_resposta = UtilString.RemovaAcento(txt_resposta);
                return txt_resposta.Contains(Filtro);
            }
            catch {}
            return false;
        }
        /// <summary>
        /// Looks the question up through the service again on every read.
        /// </summary>
        public Pergunta Pergunta => ServicoDeChecklist.ObtenhaServico().ObtenhaPergunta(CodigoPergunta);
        /// <summary>
        /// Returns null on any exception and has no thumbnail fallback.
        /// </summary>
        public async Task<Stream> FotoStreamAsync()
        {
            try
            {
                return await UtilAnexo.ObtenhaStreamAsync(PathFoto);
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Sends CodigoTarefaAbs as the task code and formats Data with UtilData.DateToDateApi. The
        /// app-side codes CodigoTarefaInterno and CodigoEquipamentoApp are not included.
        /// </summary>
        public ParametrosWs.ParamWsRespostaChk ToParamWsResposta()
        {
            return new ParametrosWs.ParamWsRespostaChk
            {
                AppKey = "<APP_KEY>",
                CodigoChecklist = CodigoCheckList,
                CodigoPergunta = CodigoPergunta,
                CodigoTarefa = CodigoTarefaAbs,
                DataResposta = UtilData.DateToDateApi(Data),
                ItemID = Id,
                Resposta = DescricaoResposta,
                Observacao = Observacao,
                CodigoEquipamento = CodigoEquipamento,
            };
        }
        /// <summary>
        /// Observacao is read as Assinatura JSON; any exception during parsing yields null.
        /// </summary>
        public Assinatura toAssinatura()
        {
            try
            {
                return JsonConvert.DeserializeObject<Assinatura>(Observacao);
            }
            catch
            {
                return null;
            }
        }
        #endregion

        #region Propriedades em tela
        [SQLite.Ignore]
        public bool PodeEditar { get; set; }
        /// <summary>
        /// "Green" when Respondido() holds, otherwise "Red".
        /// </summary>
        [SQLite.Ignore]
        public string BackgroundColorRespondido
        {
            get
            {
                if (!Respondido())
                    return "Red";
                else
                    return "Green";
            }
        }
        /// <summary>
        /// For example, task 10, checklist 2, question 7 and Id "a" give "10-2-7-a".
        /// </summary>
        public string ChaveAgrupaFoto => $"{CodigoTarefaAbs}-{CodigoCheckList}-{CodigoPergunta}-{Id}";
        #endregion

        #region propriedades nao implementada
        public string UrlThumb { get; set; }
        #endregion

        #region Metodos auxiliares
        /// <summary>
        /// Answered when a date is set together with non-blank text, or when a photo path exists
        /// regardless of date. For example, text with Data at MinValue gives false, but a photo
        /// with Data at MinValue gives true.
        /// </summary>
        public bool Respondido()
        {
            if ((Data != DateTime.MinValue && !string.IsNullOrWhiteSpace(DescricaoResposta)) || !string.IsNullOrEmpty(PathFoto))
                return true;
            return false;
        }
        /// <summary>
        /// Any non-empty DescricaoResposta counts, whitespace included.
        /// </summary>
        public bool IsLoadAssinatura => !string.IsNullOrEmpty(DescricaoResposta);        
        #endregion
    }

    /// <summary>
    /// Copies every Resposta column, so an answer's state can be stored as a separate row along
    /// with the operation applied to it.
    /// </summary>
    [SQLite.Table("tbresposta_registros")]
    public class RespostaRegistro
    {
        #region Construtores
        public RespostaRegistro()
        {
        }
        #endregion
        
        #region PROPRIEDADES RESPOSTA
        public long CodigoCheckList { get; set; }
        public long CodigoPergunta { get; set; }
        public long CodigoTarefaAbs { get; set; }
        public int CodigoTarefaInterno { get; set; }
        public long CodigoEquipamento { get; set; }
        public int CodigoEquipamentoApp { get; set; }
        public string DescricaoResposta { get; set; }
        public bool Enviando { get; set; }
        public DateTime Data { get; set; }
        public bool Sync { get; set; }
        public bool Excluida { get; set; }
        public bool FoiEditada { get; set; }
        public string Id { get; set; }
        public string Observacao { get; set; }
        public string PathFoto { get; set; }
        public string PathFotoThumb { get; set; }
        public int SequencialFoto { get; set; }
        public int Rotacao { get; set; }
        public int IdDoItem { get; set; }
        public DateTime DataExpiracaoEnviando { get; set; }
        public string UrlThumb { get; set; }
        #endregion

        #region PROPRIEDADES APP
        /// <summary>
        /// This key is independent of the answer's identity, so one answer can have many rows here.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int IdRegistro { get; set; }

        /// <summary>
        /// Operação realizada para aquela resposta, vai ser esperado os seguintes, insert, update ou delete
        /// </summary>
        public string Operacao { get; set; }

        /// <summary>
        /// Data de qundo foi inserido o registro
        /// </summary>
        public DateTime DataOperacao { get; set; }
        #endregion
    }
}
