/*
 * Drives the quote screens: creating or editing a quote, and showing its details, history and home
 * view. It also sends a quote by e-mail or as a shared link. NovoOrcamento wraps the new-quote
 * screen in a task that completes when the view model reports the saved quote, and
 * MostreDetalhesOrcamento reuses it for quotes that can still be edited. ShareOrcamento lets the
 * user choose between the e-mail path, which gathers addresses from the contacts and the client,
 * and the share path, which builds a link carrying adesaoId and the quote Id.
 */
using System;
using System.Threading.Tasks;
using QuaroTro.Controladores;
using QuaroTro.Telas.Views.Produto;
using QuaroTro.Util;
using CydaTro.Objetos.Produtos;
using CydaTro.Servicos;
using Xamarin.Forms;
using System.Linq;
using CydaTro.Objetos;
using System.Collections.Generic;
using QuaroTro.UtilUx;
using QuaroTro.Telas.ViewModels.Produto;
using QuaroTro.Recursos;
using CydaTro;
using QuaroTro;

public class UtilOrcamento
{
    private static UtilOrcamento _Instancia;
    public static UtilOrcamento Instancia
    {
        get
        {
            if (_Instancia == null)
            {
                _Instancia = new UtilOrcamento();
            }
            return _Instancia;
        }
    }

    /// <summary>
    /// The catch covers only the queuing of the work, because the view is built and pushed later on
    /// the main thread. The task completes through onNovoOrcamento, or with null if queuing throws.
    /// </summary>
    public Task<ProdutoOrcamento> NovoOrcamento(ContextoDeOrcamento Contexto)
    {
        var Ret = new TaskCompletionSource<ProdutoOrcamento>();
        try
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                var ViewOrcamento = VelneviaNavegacao.ObtenhaView<NovoOrcamentoViewModel, NovoOrcamentoView>(Contexto);
                ViewOrcamento.ViewModel.onNovoOrcamento = (orcamento) =>
                {
                    Ret.TrySetResult(orcamento);
                };
                await VelneviaNavegacao.PushNavegacao<NovoOrcamentoView>(ViewOrcamento, true);
            });
        }
        catch (Exception ex)
        {
            UtilEx.MostreExTela(ex);
            Ret.TrySetResult(null);
        }
        return Ret.Task;
    }

    public async void MostreDetalhesOrcamento(ProdutoOrcamento Orcamento)
    {
        // PodeEditar is read from what Reload returns, and that value decides between the edit
        // screen and the read-only view.
        if (Orcamento.Contexto.OrcamentoEdit.Reload().PodeEditar)
        {
            await NovoOrcamento(Orcamento.Contexto);
        }
        else
        {
            await VelneviaNavegacao.PushNavegacao<QuaroTro.Telas.ViewModels.Produto.ProdutoOrcamentoShowViewModel, ProdutoOrcamentoShowView>(true, Orcamento);

        }
    }

    public async void MostreDetalhesOrcamentoByClienteOuTask(ContextoDeOrcamento Contexto)
    {
        await VelneviaNavegacao.PushNavegacao<QuaroTro.Telas.ViewModels.Produto.ProdutoOrcamentoHomeViewModel, QuaroTro.Telas.Views.Produto.ProdutoOrcamentoHomeView>(true, Contexto);
    }

    public async void MostreAlteracoesDoOrcamento(ProdutoOrcamento Orcamento,bool ApenasAlteracoesDeEtapas=false)
    {   
        await VelneviaNavegacao.PushNavegacao<QuaroTro.Telas.ViewModels.Produto.AlteracaoDeOrcamentoViewModel, QuaroTro.Telas.Views.Produto.AlteracaoDeOrcamentoView>(true, Orcamento,ApenasAlteracoesDeEtapas);
        
    }

    /// <summary>
    /// A dismissed popup (null) does nothing. Indexes 0 and 1 match the two ItemPopup entries. The
    /// send methods are async void, so each trace call runs once the method first yields, not after
    /// it finishes.
    /// </summary>
    public async void ShareOrcamento(ProdutoOrcamento orcamento)
    {
        var r = await UtilPopup.ShowAsync(new List<ItemPopup>()
        {
            new ItemPopup(0,FontAwesome.FAEnvelope,"Enviar por e-mail", ""),
            new ItemPopup(1,FontAwesome.FAShare,"Compartilhar", "")
        }, "O que você deseja?");

        if (r == null)
            return;

        switch(r.Index)
        {
            case 0:
                EnvieOrcamentoPorEmail(orcamento);
                UtilTrace.Instancia.TraceAcao("Orçamento/Envie por email");
                break;
            case 1:
                CompartilheOrcamento(orcamento);
                UtilTrace.Instancia.TraceAcao("Orçamento/Compartilhe");
                break;
        }
    }

    private async void CompartilheOrcamento(ProdutoOrcamento orcamento)
    {
        try
        {
            var adesaoId = await UtilAmbiente.GetAdesaoIdAsync();

            // The key a carries adesaoId, or empty text when it is null, and o carries the quote
            // Id; both become the query appended to the share link.
            var query = UtilString.toQueryString(new Dictionary<string, string>()
            {
                { "a", adesaoId ?? "" },
                { "o", string.Format("{0}", orcamento.Id) }
            });

            await UtilPick.Instancia.Share(orcamento.TextoShare, "https://app.vendor.example/redirects/orcamento?" + query);
        }
        catch(Exception)
        {
            // On any failure the user is alerted and authentication is reloaded. Nothing is
            // retried, so the user has to share again.
            await UtilDisplayAlert.DisplayAlertOk("Houve um problema ao gerar o link de compartilhamento, favor tentar novamente ou encerre o Aplicativo e tente novamente.", false);

            await UtilAmbiente.RecarregarAutenticacaoAsync(false, false);

            return;
        }
    }

    private async void EnvieOrcamentoPorEmail(ProdutoOrcamento orcamento)
    {
        List<string> EmailsDestinarios = new List<string>();

        // Contact addresses are added with no duplicate check. The client's Email is split on
        // semicolons, and each part is added only if it is not already in the list.
        if(orcamento.Contatos != null)
        {
            foreach(var a in orcamento.Contatos)
            {
                var c = ServicoDeCliente.ObtenhaServico().ObtenhaContato(a.CodigoApp,a.Id);
                if (c != null)
                {
                    EmailsDestinarios.Add(c.Email);
                }
            }
        }

        if (orcamento.CodigoClienteApp > 0)
        {
            var cliente = ServicoDeCliente.ObtenhaServico().ObtenhaCliente(orcamento.CodigoClienteApp);
            if (cliente != null)
            {
                foreach (var d in UtilString.SeparadoPontoVirgulaToList(cliente.Email))
                {
                    if (!EmailsDestinarios.Contains(d))
                    {
                        EmailsDestinarios.Add(d);
                    }
                }
            }
        }
      
        // Only the addresses returned by ObtenhaListaDestinatarios are used, and an empty result
        // sends nothing. They are joined with commas and sent with the quote Codigo; a false
        // result shows the no-internet alert.
        var emails = await UtilEmail.ObtenhaListaDestinatarios(EmailsDestinarios);
        if (emails.Count > 0)
        {
            await UtilProgressao.InvokeShowAsync("Enviando e-mail", async () =>
            {
                var strEmails = string.Join(",", emails);
                var envioOk = await ServicoDeProduto.Instancia.EnvieOrcamentoPorEmail(orcamento.Codigo, strEmails);
                if (envioOk)
                {
                    await UtilDisplayAlert.DisplayAlertOk("Orçamento enviado com sucesso", false);
                }
                else
                {
                    UtilDisplayAlert.ShowAlertSemInternet();
                }
            });

        }
    }

}
