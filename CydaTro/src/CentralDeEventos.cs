/*
 * Acts as a static event hub for the app: each Lance… method captures its arguments in a closure
 * and posts a lambda to the UI thread with MainThread.BeginInvokeOnMainThread, and that lambda
 * raises the matching static event only if it has subscribers. The posting is asynchronous, so
 * callers return before any handler runs, and handlers always run on the main thread whatever
 * thread raised them. The class also holds a replaceable upload function behind a wrapper that
 * answers false when none is set. A second class bundles invoice product, service and extra-cost
 * lists with a discount, and derives the item count and totals through ServicoDeFatura.Instancia.
 */
using CydaTro;
using CydaTro.Objetos;
using CydaTro.Objetos.Produtos;
using CydaTro.ObjetosJSON;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;

/// <summary>
/// Has only static members, so every subscriber and the upload function are shared process-wide; no
/// instance is needed or used.
/// </summary>
public class CentralDeEventos
{
    /// <summary>
    /// Static events keep a reference to each handler until it is removed with -=, so a subscriber
    /// that never unsubscribes stays reachable and keeps receiving calls.
    /// </summary>
    public static event Alteracao OnAlteracao;
    public static event SolicitacaoLogOff OnSolicitacaoLogOff;
    public static event MsgGrupoVisualizadaPorTodos OnMsgGrupoVisualizadaPorTodos;
    public static event MsgGrupoEntregueParaTodos OnMsgGrupoEntregueParaTodos;
    public static event MsgGrupoRecebida OnMsgGrupoRecebida;
    public static event MsgPrivadaRecebida OnMsgPrivadaRecebida;
    public static event MsgPrivadaVisualizada OnMsgPvtVisualizada;
    public static event MsgPrivadaEntregueDestino OnMsgPvtEntregueDestino;
    public static event SolicitacaoLocalizacao OnSolicitacaoLocalizacao;
    public static event CheckInTarefa OnCheckinTarefa;
    public static event CheckoutTarefa OnCheckoutTarefa;
    public static event ChegadaTarefa OnChegadaTarefa;
    public static event SaidaTarefa OnSaidaTarefa;
    public static event AlteracaoUploadDownload OnAlteracaoUpDownload;
    public static event MsgPrivadaEntregueSrv OnMsgPrivadaEntregueSrv;
    public static event MsgPrivadaErro OnMsgPrivadaErro;
    public static event NovoItemNaoVisualizado OnNovoItemNaoVisualizado;
    public static event MsgTxtGrupoEntregueSrv OnMsgTxtGrupoEntregueSrv;
    public static event ErroEnvioMsgTxtGrupo OnErroEnvioMsgTxtGrupo;
    public static event SignalROff OnSignalROff;
    public static event AmbienteNaoIniciado OnAmbienteNaoIniciado;
    public static event SolicitacaoDb3 OnSolicitacaoDb3;
    public static event Percentual OnPercentual;
    public static event CargaHoraria OnCargaHoraria;
    public static event AppStart OnAppStart;
    public static event FimDownload OnFimDownload;
    public static event NotificacaoCustomVelnevia onNotificacaoCustomVelnevia;
    public static event UpdateOrcamento onUpdateOrcamento;

    public static event EmailTarefaEnviado onEmailTarefaEnviado;

    public static event Erro onErro;

    public delegate void Erro(Exception ex);

    /// <summary>
    /// With no onErro subscriber at the moment the posted lambda runs, the exception is simply
    /// dropped and nothing is rethrown to the caller.
    /// </summary>
    public static void LanceErro(Exception ex)
    {
        // The null-conditional check runs inside the lambda, so the handlers invoked are those
        // attached when the main thread executes it, not those attached when LanceErro was called.
        MainThread.BeginInvokeOnMainThread(() => { onErro?.Invoke(ex); });
    }

    public delegate void Percentual(string Percentual);

    public delegate void FimDownload(Enumeradores.NotificacaoMobile N);

    public delegate void EmailTarefaEnviado(int CodigoApp);

    public static void LanceEventoEmailTarefaEnviado(int CodigoTarefaApp)
    {
        MainThread.BeginInvokeOnMainThread(() => { onEmailTarefaEnviado?.Invoke(CodigoTarefaApp); });
    }

    public delegate void UpdateOrcamento(ProdutoOrcamento P);

    public static void LanceEventoUploadOrcamento(ProdutoOrcamento p)
    {
        MainThread.BeginInvokeOnMainThread(() => { onUpdateOrcamento?.Invoke(p); });
    }

    public delegate void NotificacaoCustomVelnevia(CustomNotificacaoVelnevia C);

    public static void LanceEventoCustomNotificaoVelnevia(CustomNotificacaoVelnevia C)
    {
        MainThread.BeginInvokeOnMainThread(() => { onNotificacaoCustomVelnevia?.Invoke(C); });
    }

    public static void LanceEventoFimDownload(Enumeradores.NotificacaoMobile N)
    {
        MainThread.BeginInvokeOnMainThread(() => { OnFimDownload?.Invoke(N); });
    }

    public delegate void AppStart();

    public static void LanceEventoAppIniciado()
    {
        MainThread.BeginInvokeOnMainThread(() => { OnAppStart?.Invoke(); });
    }

    public delegate void CargaHoraria(Enumeradores.CargaHoraria Carga);

    public static void LanceEventoCargaHoraria(Enumeradores.CargaHoraria Carga)
    {
        MainThread.BeginInvokeOnMainThread(() => { OnCargaHoraria?.Invoke(Carga); });
    }

    public delegate void ChegadaTarefa(int CodigoInternoTarefa);

    public static void LanceEventoChegadaTarefa(int CodigoInternoTarefa)
    {
        MainThread.BeginInvokeOnMainThread(() => { OnChegadaTarefa?.Invoke(CodigoInternoTarefa); });
    }

    public delegate void SaidaTarefa(int CodigoInternoTarefa);

    public static void LanceEventoSaidaTarefa(int CodigoInternoTarefa)
    {
        MainThread.BeginInvokeOnMainThread(() => { OnSaidaTarefa?.Invoke(CodigoInternoTarefa); });
    }

    public static void LanceEventoPercentual(string TxtPercentual)
    {
        MainThread.BeginInvokeOnMainThread(() => { OnPercentual?.Invoke(TxtPercentual); });
    }

    public delegate void SolicitacaoDb3();

    public static void LanceEventoSolicitacaoDb3()
    {
        MainThread.BeginInvokeOnMainThread(() => { OnSolicitacaoDb3?.Invoke(); });
    }

    public delegate void AmbienteNaoIniciado();

    public static void LanceEventoAmbienteNaoIniciado()
    {
        MainThread.BeginInvokeOnMainThread(() => { OnAmbienteNaoIniciado?.Invoke(); });
    }

    public delegate void SignalROff();

    public static void LanceEVentoSignalROff()
    {
        MainThread.BeginInvokeOnMainThread(() => { OnSignalROff?.Invoke(); });
    }

    public delegate void ErroEnvioMsgTxtGrupo(int CodigoInterno);

    public static void LanceEventoErroEnvioMsgTxtGrupo(int CodigoInterno)
    {
        MainThread.BeginInvokeOnMainThread(() => { OnErroEnvioMsgTxtGrupo?.Invoke(CodigoInterno); });
    }

    public delegate void MsgTxtGrupoEntregueSrv(long CodigoAbs, int CodigoInterno);

    /// <summary>
    /// The method takes CodigoInterno first but the delegate expects CodigoAbs first; the lambda
    /// swaps them, so a call with (7, 900) reaches handlers as (900, 7).
    /// </summary>
    public static void LanceEventoMsgTxtGrupoEntregueSrv(int CodigoInterno, long CodigoAbs)
    {
        MainThread.BeginInvokeOnMainThread(() => { OnMsgTxtGrupoEntregueSrv?.Invoke(CodigoAbs, CodigoInterno); });
    }

    public delegate void NovoItemNaoVisualizado(Enumeradores.Menu Menu);

    public static void LanceEventoItemNaoVisualizado(Enumeradores.Menu Menu)
    {
        MainThread.BeginInvokeOnMainThread(() => { OnNovoItemNaoVisualizado?.Invoke(Menu); });
    }

    public delegate void MsgPrivadaErro(int CodigoInterno);

    public static void LanceEventoMsgPrivadaErro(int CodigoInterno)
    {
        MainThread.BeginInvokeOnMainThread(() => { OnMsgPrivadaErro?.Invoke(CodigoInterno); });
    }

    public delegate void MsgPrivadaEntregueSrv(int CodigoInterno, long CodigoAbs, DateTime DataEntrega);

    /// <summary>
    /// Unlike the visualized and delivered-to-destination events, this one passes the int code
    /// first, then the long code, plus the delivery time unchanged.
    /// </summary>
    public static void LanceEventoMsgEntregueServidor(int CodigoInterno, long CodigoAbs, DateTime DataEntrega)
    {
        MainThread.BeginInvokeOnMainThread(() => { OnMsgPrivadaEntregueSrv?.Invoke(CodigoInterno, CodigoAbs, DataEntrega); });
    }

    public delegate void AlteracaoUploadDownload(int CodigoInterno, Enumeradores.StatusUpDownload Status);

    public static void LanceEventoAlteracaoUpDownload(int CodigoInterno, Enumeradores.StatusUpDownload Status)
    {
        MainThread.BeginInvokeOnMainThread(() => { OnAlteracaoUpDownload?.Invoke(CodigoInterno, Status); });
    }

    public delegate void SolicitacaoLogOff(Enumeradores.MotivoLogOff Motivo);

    public static void LanceEventoLogOff(Enumeradores.MotivoLogOff Motivo)
    {
        MainThread.BeginInvokeOnMainThread(() => { OnSolicitacaoLogOff?.Invoke(Motivo); });
    }

    public delegate void Alteracao(Enumeradores.Alteracao Alteracao, long Chave, long Valor, Enumeradores.TipoAlteracao Tipo, object Objeto);

    /// <summary>
    /// Every argument after Alteracao is optional, so LanceEventoAlteracao(x) delivers (x, 0, 0,
    /// NaoInformado, null); handlers must read zero and null as not supplied rather than as real
    /// keys or values.
    /// </summary>
    public static void LanceEventoAlteracao(Enumeradores.Alteracao Alteracao, long Chave = 0, long Valor = 0, Enumeradores.TipoAlteracao Tipo = Enumeradores.TipoAlteracao.NaoInformado, object Objeto = null)
    {
        MainThread.BeginInvokeOnMainThread(() => { OnAlteracao?.Invoke(Alteracao, Chave, Valor, Tipo, Objeto); });
    }

    public static void LanceEventoMsgGrupoVisualizadaPorTodos(long CodigoMsgAbs)
    {
        MainThread.BeginInvokeOnMainThread(() => { OnMsgGrupoVisualizadaPorTodos?.Invoke(CodigoMsgAbs); });
    }

    public delegate void MsgGrupoVisualizadaPorTodos(long CodigoMsgAbs);

    public static void LanceEventoMsgGrupoEntregueParaTodos(long CodigoMsgAbs)
    {
        MainThread.BeginInvokeOnMainThread(() => { OnMsgGrupoEntregueParaTodos?.Invoke(CodigoMsgAbs); });
    }

    public delegate void MsgGrupoEntregueParaTodos(long CodigoMsgAbs);

    public static void LanceEventoMsgGrupoRecebida(MensagemGrupo M)
    {
        MainThread.BeginInvokeOnMainThread(() => { OnMsgGrupoRecebida?.Invoke(M); });
    }

    public delegate void MsgGrupoRecebida(MensagemGrupo Msg);

    public static void LanceEventoNovaMsgPrivadaRecebida(MensagemPrivada Msg)
    {
        MainThread.BeginInvokeOnMainThread(() => { OnMsgPrivadaRecebida?.Invoke(Msg); });
    }

    public delegate void MsgPrivadaRecebida(MensagemPrivada Msg);

    /// <summary>
    /// Arguments keep their order here (long code, then int code), matching the
    /// MsgPrivadaVisualizada delegate directly with no swap.
    /// </summary>
    public static void LanceEventoMsgPvtVisualizada(long CodigoAbs, int CodigoInterno)
    {
        MainThread.BeginInvokeOnMainThread(() => { OnMsgPvtVisualizada?.Invoke(CodigoAbs, CodigoInterno); });
    }

    public delegate void MsgPrivadaVisualizada(long CodigoAbs, int CodigoInterno);

    /// <summary>
    /// Same argument order as the visualized event, so a handler written for one signature fits the
    /// other.
    /// </summary>
    public static void LanceEventoMsPvtgEntregueDestino(long CodigoAbs, int CodigoInterno)
    {
        MainThread.BeginInvokeOnMainThread(() => { OnMsgPvtEntregueDestino?.Invoke(CodigoAbs, CodigoInterno); });
    }

    public delegate void MsgPrivadaEntregueDestino(long CodigoAbs, int CodigoInterno);

    public delegate void SolicitacaoLocalizacao(Enumeradores.RazaoSolicitacaoPosicao Razao);

    /// <summary>
    /// Only signals the request with its reason; nothing here obtains a position or waits for one.
    /// </summary>
    public static void LanceEventoSolicitacaoLocalizacao(Enumeradores.RazaoSolicitacaoPosicao Razao)
    {
        MainThread.BeginInvokeOnMainThread(() => { OnSolicitacaoLocalizacao?.Invoke(Razao); });
    }

    public delegate void CheckInTarefa(int CodigoInternoTarefa);

    public static void LanceEventoCheckinTarefa(int CodigoInternoTarefa)
    {
        MainThread.BeginInvokeOnMainThread(() => { OnCheckinTarefa?.Invoke(CodigoInternoTarefa); });
    }

    public delegate void CheckoutTarefa(int CodigoInternoTarefa);

    public static void LanceEventoCheckoutTarefa(int CodigoInternoTarefa)
    {
        MainThread.BeginInvokeOnMainThread(() => { OnCheckoutTarefa?.Invoke(CodigoInternoTarefa); });
    }

    /// <summary>
    /// A public static field rather than an event, so assigning it replaces any previous function;
    /// it stays null until something sets it.
    /// </summary>
    public static Func<string, Stream, Task<bool>> Upload;

    /// <summary>
    /// The stream is handed on as is; this method neither rewinds nor disposes it, so the caller
    /// keeps ownership.
    /// </summary>
    public static async Task<bool> UploadByAmbienteAsync(string url, System.IO.Stream arquivo)
    {
        // Returning false instead of throwing means a false result covers both no upload function
        // set and an upload that reported failure.
        if (Upload == null) return false;

        // Awaiting here lets any exception thrown by the upload function reach the caller of this
        // method.
        return await Upload(url, arquivo);
    }
}

/// <summary>
/// Holds the product, service and extra-cost lists plus a discount for a new invoice; the count and
/// totals are recomputed from these on every read.
/// </summary>
public class CustosTemporariosNovaFatura
{
    public System.Collections.Generic.List<CydaTro.Objetos.Produtos.ProdutoAssociadoFatura> ProdutosAssociados { get; set; }
    public System.Collections.Generic.List<CydaTro.Objetos.ServicoAssociadoFatura> ServicosAssociados { get; set; }
    public System.Collections.Generic.List<CydaTro.Objetos.Produtos.CustoAdicionalAssociadoFatura> CustosAdicionaisAssociados { get; set; }
    public decimal Desconto { get; set; }
    /// <summary>
    /// Passed through untouched to ServicoDeFatura, which decides how the discount is applied.
    /// </summary>
    public int TipoDesconto { get; set; }

    public double DescontoToDouble
    {
        // The invoice service takes the discount as a double, so the decimal is converted on each
        // read and may lose precision beyond double range.
        get => System.Convert.ToDouble(Desconto);
    }

    public int QuantidadeItens
    {
        // All three lists must be non-null or this throws; with 2 products, 1 service and 0 extra
        // costs it returns 3.
        get => ProdutosAssociados.Count + ServicosAssociados.Count + CustosAdicionaisAssociados.Count;
    }

    public string ValorTotal
    {
        // Calls the service on every access with the current lists, so changes to them show at
        // once but the work is repeated each time.
        get => CydaTro.Servicos.ServicoDeFatura.Instancia.TotalCustosFaturaFormatado(ProdutosAssociados, ServicosAssociados, CustosAdicionaisAssociados, DescontoToDouble, TipoDesconto);
    }

    public decimal ValorTotalDecimal
    {
        // The service returns a double that is converted back to decimal, so the decimal discount
        // passes through double and back, and the result can carry double rounding.
        get => Convert.ToDecimal(CydaTro.Servicos.ServicoDeFatura.Instancia.GetTotalCustosFatura(ProdutosAssociados, ServicosAssociados, CustosAdicionaisAssociados, DescontoToDouble, TipoDesconto));
    }
}
