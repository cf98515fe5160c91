/*
 * Builds the view-model objects that list screens bind to, turning domain records such as
 * equipment, users, chat contacts, attachments, catalog entries and budget lines into cells.
 * Everything is reached through the shared instance in Instancia, except CrieCelulaAviso, which is
 * static. Most list converters funnel each item through CrieCelulaGenerica and keep the source
 * record in the cell's Objeto, so a tap handler can recover it. Photo cells go through
 * CrieCelulaComFotoETag, and contact cells go through CrieCelulaContatoChat. Some converters call
 * into services per item, either to read checklist summaries, user names or message history, or to
 * persist downloaded photo paths.
 */
using QuaroTro.Telas.Models;
using CydaTro.Objetos.Equipamentos;
using CydaTro.Objetos.Produtos;
using CydaTro.Objetos;
using CydaTro.Servicos;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using QuaroTro.EnumForms;
using System;
using System.IO;
using System.Threading.Tasks;
using QuaroTro.Recursos;
using CydaTro;
using QuaroTro.Util;

public class UtilCelula
{
    /// <summary>
    /// Lazily created singleton; the getter creates it on first access and returns the same object
    /// afterwards.
    /// </summary>
    private static UtilCelula _instancia;

    /// <summary>
    /// Private so instances can only be obtained through Instancia.
    /// </summary>
    private UtilCelula() { }

    public static UtilCelula Instancia
    {
        get
        {
            if (_instancia == null)
                _instancia = new UtilCelula();
            return _instancia;
        }
    }

    /// <summary>
    /// Central factory for generic cells: copies the arguments straight into a
    /// CelulaGenericaViewModel, with no subtitle, no source object and a check indicator unless the
    /// caller says otherwise.
    /// </summary>
    public CelulaGenericaViewModel CrieCelulaGenerica(string iconeFa, string titulo, string subTitulo = "", object objeto = null, Enumeradores.IndicadorCellView indicador = Enumeradores.IndicadorCellView.Check, string observacoesAdicionais = "")
    {
        CelulaGenericaViewModel celula = new CelulaGenericaViewModel
        {
            Icone = iconeFa,
            Titulo = titulo,
            Subtitulo = subTitulo,
            Objeto = objeto,
            Indicador = indicador,
            ObservacoesAdicionais = observacoesAdicionais,
        };

        return celula;
    }

    /// <summary>
    /// Builds the photo cell for one piece of equipment. It always carries two tags (where the item
    /// is held, and active or inactive). A third tag is added with the count of answered
    /// questionnaires only when a task is given and at least one checklist summary is marked as
    /// answered.
    /// </summary>
    public CelulaFotoComTagViewModel EquipamentoToCell(EquipamentoFull E, Tarefa tarefa = null, List<ResumoChk> resumo = null)
    {
        List<TagGenerica> ListaTags = new List<TagGenerica>()
        {
            new TagGenerica()
            {
                Descricao = GetDecricaoVinculo(E), //Formata o vinculo para ser exibido corretamente!
                HabilitaEdicao = false
            },
            new TagGenerica()
            {
                Descricao = E.Equipamento.Ativo ? "ativo" : "inativo",
                HabilitaEdicao = false
            }
        };

        if (tarefa != null)
        {
            // The checklist summary is computed on a pool thread, and the caller blocks on
            // GetResult until it finishes, so this method stays synchronous.
            var task = Task.Run(() =>
            {
                return ServicoDeChecklist.ObtenhaServico().ObtenhaResumoChecklist(tarefa, E, resumo);
            });

            var listaEquipamento = task.ConfigureAwait(true).GetAwaiter().GetResult();

            // Only summaries already answered count toward the tag; unanswered ones are dropped
            // here.
            if (listaEquipamento != null)
                listaEquipamento = listaEquipamento
                                        .Where(x => x.JaFoiRespondido)
                                        .ToList();

            if (listaEquipamento != null && listaEquipamento.Count > 0)
            {
                // One answered summary gives "1 questionário respondido"; three give "3
                // questionários respondidos".
                string txtQtdeQuestoes = listaEquipamento.Count > 1 ?
                    $"{listaEquipamento.Count} questionários respondidos" :
                    $"1 questionário respondido";

                ListaTags.Add(new TagGenerica()
                {
                    Descricao = txtQtdeQuestoes,
                    HabilitaEdicao = false
                });
            }
        }

        // A blank or whitespace identifier is shown as "Valor não informado", so the subtitle
        // never reads just "ID: ".
        string txtIdentificador = string.IsNullOrWhiteSpace(E.Equipamento.Identificador) ? "Valor não informado" : E.Equipamento.Identificador;

        CelulaFotoComTagViewModel C = CrieCelulaComFotoETag(E.Equipamento.PathFotoThumbLista, E.Equipamento.Nome,
            "ID: " + txtIdentificador,
            E, E.Equipamento.UrlImagem, true, ListaTags,
            (obj, path, pathThumb) =>
            {
                var equipamentoFull = obj as EquipamentoFull;
                // The paths are saved through the equipment service, keyed by CodigoApp, only when
                // the equipment has no full-size photo path stored yet.
                if (equipamentoFull != null && String.IsNullOrWhiteSpace(equipamentoFull.Equipamento.PathFotoTamanhoMax))
                {
                    ServicoDeEquipamento.Instancia.UpdatePathEquipamentoLista(equipamentoFull.Equipamento.CodigoApp, path, pathThumb);
                }
            },
                       E.Equipamento.TextoTagGarantiaStatus,
                       E.Equipamento.CorTagGarantiaStatus);

        return C;
    }

    /// <summary>
    /// Shared factory for cells with photo, tags and warranty badge. Visibility flags are derived
    /// from the inputs: the subtitle shows for any non-empty text, the tags show only when the list
    /// has items, and the warranty badge shows only for non-whitespace text.
    /// </summary>
    public CelulaFotoComTagViewModel CrieCelulaComFotoETag(string thumbPath, string titulo, string subtitulo, object objeto, string UrlToDownload, bool showIconeAcao = true,
                                                            List<TagGenerica> tags = null, Action<object, string, string> FimDownload = null,
                                                            string textoStatusGarantia = "", string corStatusGarantia = "")
    {
        CelulaFotoComTagViewModel celula = new CelulaFotoComTagViewModel()
        {
            Titulo = titulo,
            Subtitulo = subtitulo,
            ShowSubtitulo = !String.IsNullOrEmpty(subtitulo),
            Objeto = objeto,
            ShowIconeAcao = showIconeAcao,
            FimDownloadFoto = FimDownload,
            UrlToDowload = UrlToDownload,
            ThumbPath = thumbPath,
            ShowTags = tags != null && tags.Any(),
            TextoStatusGarantia = textoStatusGarantia,
            CorStatusGarantia = corStatusGarantia,
            ShowGarantia = !string.IsNullOrWhiteSpace(textoStatusGarantia)
        };

        // Tags are added one by one into the cell's own Tags collection rather than replacing it.
        // A null list leaves it as created.
        if (tags != null)
        {
            foreach (var tag in tags)
                celula.Tags.Add(tag);
        }
        // Called last, after thumbnail path, download URL and callback are all assigned, so it
        // works with the final values.
        celula.ShowFoto();

        return celula;
    }

    /// <summary>
    /// Builds a chat-list contact cell. The unread badge is visible only for a positive count, and
    /// the icon is the single-user one for Usuario and the group one for every other contact type.
    /// </summary>
    public CelulaContatoViewModel CrieCelulaContatoChat(EnumTipoContato tipoContato, string conteudo, string nomeDoContato, DateTime dataUltimaMensagem, int quantidadeMensagensNaoLidas, object itemDaCelula)
    {
        CelulaContatoViewModel celula = new CelulaContatoViewModel()
        {
            Contato = itemDaCelula,
            TipoContato = tipoContato,
            NomeContato = nomeDoContato,
            DataUltimaMensagem = dataUltimaMensagem,
            MostraFotoFA = true,
            QtdeMensagens = quantidadeMensagensNaoLidas,
            ShowQtdeMensagens = quantidadeMensagensNaoLidas > 0,
            Conteudo = conteudo
        };

        if (tipoContato == EnumTipoContato.Usuario)
            celula.IconeFrame = FontAwesome.FAUser;
        else
            celula.IconeFrame = FontAwesome.FAUsers;

        return celula;
    }

    /// <summary>
    /// Contact cell for one user without chat data: no date or unread count is set, and the user's
    /// photo load is started on the new cell.
    /// </summary>
    public CelulaContatoViewModel UserToCell(Usuario User, string ConteudoTxt)
    {
        CelulaContatoViewModel celula = new CelulaContatoViewModel()
        {
            Contato = User,
            TipoContato = EnumTipoContato.Usuario,
            NomeContato = User.NomeFormatado,
            MostraFotoFA = true,
            IconeFrame = FontAwesome.FAUser,
            Conteudo = ConteudoTxt
        };

        celula.CarregueFotoDoUsuario();
        return celula;
    }

    /// <summary>
    /// Catalog converters like this one map each item to a generic cell titled with its formatted
    /// description, an empty subtitle and a Go indicator. The item itself is kept as Objeto. An
    /// empty input list gives an empty result.
    /// </summary>
    public List<CelulaGenericaViewModel> TiposDeDespesaToListCell(List<TipoDespesa> L)
    {
        List<CelulaGenericaViewModel> Ret = new List<CelulaGenericaViewModel>();

        foreach (TipoDespesa T in L)
        {
            Ret.Add(CrieCelulaGenerica(string.Empty, T.Descricao.FormataNome(), "", T, Enumeradores.IndicadorCellView.Go));
        }

        return Ret;
    }

    public List<CelulaGenericaViewModel> CategoriasProdutoToListCell(List<ProdutoCategoria> L)
    {
        List<CelulaGenericaViewModel> Ret = new List<CelulaGenericaViewModel>();

        foreach (ProdutoCategoria T in L)
        {
            Ret.Add(CrieCelulaGenerica(string.Empty, T.Descricao.FormataNome(), "", T, Enumeradores.IndicadorCellView.Go));
        }

        return Ret;
    }

    public List<CelulaGenericaViewModel> TiposDeAusenciaToListCell(List<MotivoAusencia> L)
    {
        List<CelulaGenericaViewModel> Ret = new List<CelulaGenericaViewModel>();

        foreach (MotivoAusencia T in L)
        {
            Ret.Add(CrieCelulaGenerica(string.Empty, T.Descricao.FormataNome(), "", T, Enumeradores.IndicadorCellView.Go));
        }

        return Ret;
    }

    public List<CelulaGenericaViewModel> QuestionarioToListCell(List<Checklist> L)
    {
        List<CelulaGenericaViewModel> Ret = new List<CelulaGenericaViewModel>();
        foreach (Checklist check in L)
        {
            Ret.Add(CrieCelulaGenerica(string.Empty, check.Descricao.FormataNome(), "", check, Enumeradores.IndicadorCellView.Go));
        }

        return Ret;
    }

    public List<CelulaGenericaViewModel> SegmentoToListCell(List<Segmento> L)
    {
        List<CelulaGenericaViewModel> Ret = new List<CelulaGenericaViewModel>();

        foreach (Segmento T in L)
        {
            Ret.Add(CrieCelulaGenerica(string.Empty, T.Descricao.FormataNome(), "", T, Enumeradores.IndicadorCellView.Go));
        }

        return Ret;
    }

    public List<CelulaGenericaViewModel> ItensResposaQuestionarioToListCell(List<ItemResposta> I)
    {
        List<CelulaGenericaViewModel> Ret = new List<CelulaGenericaViewModel>();

        foreach (ItemResposta resposta in I)
        {
            // Unlike the other converters, the answer description is used as-is, without
            // FormataNome.
            Ret.Add(CrieCelulaGenerica(string.Empty, resposta.Descricao, "", resposta, Enumeradores.IndicadorCellView.Go));
        }

        return Ret;
    }

    public List<CelulaGenericaViewModel> GrupoDeClienteToListCell(List<GrupoDeCliente> G)
    {
        List<CelulaGenericaViewModel> Ret = new List<CelulaGenericaViewModel>();

        foreach (GrupoDeCliente T in G)
        {
            Ret.Add(CrieCelulaGenerica(string.Empty, T.Descricao.FormataNome(), "", T, Enumeradores.IndicadorCellView.Go));
        }

        return Ret;
    }

    public List<CelulaGenericaViewModel> TiposDeTarefaToListCell(List<TipoTarefa> L)
    {
        List<CelulaGenericaViewModel> Ret = new List<CelulaGenericaViewModel>();

        foreach (TipoTarefa T in L)
        {
            Ret.Add(CrieCelulaGenerica(string.Empty, T.Descricao.FormataNome(), "", T, Enumeradores.IndicadorCellView.Go));
        }

        return Ret;
    }

    public List<CelulaGenericaViewModel> MotivosPausaTarefaToListCell(List<MotivoPausaTarefa> motivos)
    {
        List<CelulaGenericaViewModel> Ret = new List<CelulaGenericaViewModel>();

        // An extra "Outros" reason with Codigo 0 is appended to the caller's own list, and only
        // when the list is not empty. An empty input still yields no cells, and the added item
        // stays in the list after the call.
        if (motivos.Count > 0)
            motivos.Add(new MotivoPausaTarefa() { Codigo = 0, Descricao = "Outros" });

        foreach (MotivoPausaTarefa T in motivos)
        {
            Ret.Add(CrieCelulaGenerica(string.Empty, T.Descricao.FormataNome(), "", T, Enumeradores.IndicadorCellView.Go));
        }

        return Ret;
    }

    public List<CelulaGenericaViewModel> CategoriasFinanceiraTarefaToListCell(List<CategoriaFinanceiraTarefa> categorias)
    {
        List<CelulaGenericaViewModel> Ret = new List<CelulaGenericaViewModel>();

        // Same pattern as the pause reasons: a non-empty category list gets an "Outros" entry with
        // Guid.Empty as its Id, added to the caller's list.
        if (categorias.Count > 0)
            categorias.Add(new CategoriaFinanceiraTarefa() { Id = Guid.Empty, Descricao = "Outros" });

        foreach (CategoriaFinanceiraTarefa T in categorias)
        {
            Ret.Add(CrieCelulaGenerica(string.Empty, T.Descricao.FormataNome(), "", T, Enumeradores.IndicadorCellView.Go));
        }

        return Ret;
    }

    public List<CelulaGenericaViewModel> ClienteToListCell(List<Cliente> L)
    {
        List<CelulaGenericaViewModel> Ret = new List<CelulaGenericaViewModel>();

        foreach (Cliente T in L)
        {
            // Client cells use the formatted address as subtitle, so they show two lines, unlike
            // the description-only catalog cells.
            Ret.Add(CrieCelulaGenerica(string.Empty, T.Nome.FormataNome(), T.EnderecoFormatado, T, Enumeradores.IndicadorCellView.Go));
        }

        return Ret;
    }

    public List<CelulaGenericaViewModel> HistoricoToListCell(List<HistoricoEvento> L)
    {
        List<CelulaGenericaViewModel> Ret = new List<CelulaGenericaViewModel>();

        foreach (HistoricoEvento H in L)
        {
            Ret.Add(CrieCelulaGenerica(string.Empty, H.Descricao.FormataNome(), "", H, Enumeradores.IndicadorCellView.Go));
        }

        return Ret;
    }

    /// <summary>
    /// Despite the name, no cells are built: it returns a new list holding the same ContatoCliente
    /// references in the same order.
    /// </summary>
    public List<ContatoCliente> ContatosClienteToListCell(List<ContatoCliente> L)
    {
        List<ContatoCliente> Ret = new List<ContatoCliente>();

        foreach (ContatoCliente C in L)
        {
            Ret.Add(C);
        }

        return Ret;
    }

    public List<CelulaGenericaViewModel> EnderecoToListCell(List<Endereco> L)
    {
        List<CelulaGenericaViewModel> Ret = new List<CelulaGenericaViewModel>();

        foreach (Endereco H in L)
        {
            // Address cells show the place name as title and the address description as subtitle,
            // both unformatted.
            Ret.Add(CrieCelulaGenerica(string.Empty, H.NomeLocal, H.DescricaoEndereco, H, Enumeradores.IndicadorCellView.Go));
        }

        return Ret;
    }


    public List<CelulaGenericaViewModel> UsersToListCell(List<Usuario> users, bool AddUserLogado, bool NomeToAgenda)
    {
        List<CelulaGenericaViewModel> Ret = new List<CelulaGenericaViewModel>();

        // When requested, the logged-in user is placed first. This inserts into the caller's list
        // and sets NomeToAgenda on the shared logged-user object, so both changes remain after the
        // call.
        if (AddUserLogado)
        {
            Usuario userLogado = UtilAmbiente.UserLogado;
            userLogado.NomeToAgenda = NomeToAgenda;
            users.Insert(0, userLogado);
        } 

        foreach (Usuario U in users)
        {
            Ret.Add(CrieCelulaGenerica(string.Empty,
                                        U.NomeFormatado,
                                        U.CargoFormatado,
                                        U,
                                        Enumeradores.IndicadorCellView.Go));
        }

        return Ret;
    }

    public List<CelulaGenericaViewModel> EquipamentosToListCell(List<EquipamentoFull> equipamentos)
    {
        List<CelulaGenericaViewModel> Ret = new List<CelulaGenericaViewModel>();

        foreach (EquipamentoFull equipamento in equipamentos)
        {
            // Objeto here is the inner Equipamento, not the EquipamentoFull that EquipamentoToCell
            // stores, so tap handlers for these cells must cast to Equipamento.
            Ret.Add(CrieCelulaGenerica(string.Empty, equipamento.Equipamento.Nome.FormataNome(), equipamento.Equipamento.Identificador, equipamento.Equipamento, Enumeradores.IndicadorCellView.Go));
        }

        return Ret;
    }

    public List<CelulaGenericaViewModel> FormaPagamentoToListCell(List<FormaPagamento> formasPagamento)
    {
        List<CelulaGenericaViewModel> Ret = new List<CelulaGenericaViewModel>();

        foreach (FormaPagamento forma in formasPagamento)
        {
            Ret.Add(CrieCelulaGenerica(string.Empty, forma.Descricao.FormataNome(), "", forma, Enumeradores.IndicadorCellView.Go));
        }

        return Ret;
    }

    public List<CelulaGenericaViewModel> TagToListCell(List<Tag> listaTag)
    {
        List<CelulaGenericaViewModel> Ret = new List<CelulaGenericaViewModel>();

        foreach (Tag tag in listaTag)
        {
            Ret.Add(CrieCelulaGenerica(string.Empty, tag.Descricao, string.Empty, tag, Enumeradores.IndicadorCellView.Go));
        }

        return Ret;
    }

    /// <summary>
    /// Static factory for a warning cell whose button runs the given command; callable without
    /// going through Instancia.
    /// </summary>
    public static AvisoViewModel CrieCelulaAviso(string aviso, string textoBotao, Command comandoDoBotao)
    {
        AvisoViewModel celula = new AvisoViewModel()
        {
            Titulo = aviso,
            TextoBotao = textoBotao,
            TentarNovamente = comandoDoBotao
        };

        return celula;
    }

    public List<CelulaTarefaHistoricoViewModel> ListHistoricoTarefaToListCell(List<HistoricoTarefa> L)
    {
        List<CelulaTarefaHistoricoViewModel> Ret = new List<CelulaTarefaHistoricoViewModel>();

        foreach (HistoricoTarefa H in L)
        {
            // Entries whose Task is null are skipped, so the result can be shorter than the input.
            if (H.Task == null)
                continue;

            var cel = new CelulaTarefaHistoricoViewModel()
            {
                Data = UtilString.FormataData(H.DataTarefa, true, true),
                DescricaoTarefa = H.CodigoFormatado,
                NomeExecutor = H.NomeUserFormatado,
                Historico = H
            };

            Ret.Add(cel);
        }

        return Ret;
    }

    public List<CelulaAnotacaoClienteViewModel> AnotacoesToListCell(List<AnotacaoCliente> L)
    {
        List<CelulaAnotacaoClienteViewModel> Ret = new List<CelulaAnotacaoClienteViewModel>();

        foreach (AnotacaoCliente A in L)
        {
            // Annotation text is cut to 140 characters for the list, while the full record stays
            // available through Anotacao.
            var cel = new CelulaAnotacaoClienteViewModel()
            {
                Data = UtilString.FormataData(A.DataAnotacao, true, true),
                NomeCriador = UtilString.PrimeiroUltimoNome(A.NomeFormatado),
                DescricaoAnotacao = UtilString.Truncate(A.Anotacao, 140),
                Anotacao = A
            };

            Ret.Add(cel);
        }

        return Ret;
    }

    /// <summary>
    /// Attachment converters await each item in turn, so a list of N attachments resolves N file
    /// paths and indicators sequentially before returning.
    /// </summary>
    public async Task<List<CelulaGenericaViewModel>> AnexosClienteToListCellAsync(List<AnexoCliente> L)
    {
        List<CelulaGenericaViewModel> Ret = new List<CelulaGenericaViewModel>();

        foreach (AnexoCliente A in L)
        {
            FileInfo info = new FileInfo(await A.ArquivoFullAsync());

            // FileInfo.Length throws for a missing file, so a missing file is treated as size 0,
            // which leaves the size subtitle empty.
            long size = info.Exists ? info.Length : 0;

            // Rebuilds the display name from the file name. For "nota.pdf" the result is
            // "nota.pdf", and because Replace strips every occurrence of the extension,
            // "a.pdf.pdf" becomes "a.pdf".
            string texto = info.Extension.Length > 0 ? info.Name.Replace(info.Extension, "") + info.Extension : info.Name;

            string text2 = size > 0 ? UtilString.FormateTamanhoArquivo(info.Length) : "";
            var indicador = await A.IndicadorCellAsync();

            var cel = this.CrieCelulaGenerica(
                "",
                texto,
                text2,
                A,
                indicador,
                ""
                );
            // The progress indicator is shown while the attachment is either uploading or
            // downloading.
            cel.ShowProgressao = A.Enviando || A.Recebendo;

            Ret.Add(cel);
        }

        return Ret;
    }

    public async Task<List<CelulaGenericaViewModel>> AnexosFaturaToListCellAsync(List<AnexoFatura> L)
    {
        List<CelulaGenericaViewModel> Ret = new List<CelulaGenericaViewModel>();

        foreach (AnexoFatura A in L)
        {
            // Same layout as the client attachments, but this version sets no progress flag on the
            // cell.
            FileInfo info = new FileInfo(await A.ArquivoFullAsync());

            long size = info.Exists ? info.Length : 0;

            string texto = info.Extension.Length > 0 ? info.Name.Replace(info.Extension, "") + info.Extension : info.Name;

            string text2 = size > 0 ? UtilString.FormateTamanhoArquivo(info.Length) : "";
            var indicador = await A.IndicadorCellAsync();

            var cel = this.CrieCelulaGenerica(
                "",
                texto,
                text2,
                A,
                indicador,
                ""
                );

            Ret.Add(cel);
        }

        return Ret;
    }

    public async Task<List<CelulaGenericaViewModel>> AnexosProdutoToListCellAsync(List<ProdutoAnexo> L)
    {

        List<CelulaGenericaViewModel> Ret = new List<CelulaGenericaViewModel>();

        foreach (ProdutoAnexo anx in L)
        {
            // An empty PathAnexo yields no FileInfo at all, since FileInfo rejects an empty path.
            // Such attachments get size 0 and no size text.
            FileInfo info = string.IsNullOrEmpty(anx.PathAnexo) ? null : new FileInfo(anx.PathAnexo);

            long size = info != null && info.Exists ? info.Length : 0;

            // The title comes from the stored attachment name rather than from the file on disk,
            // so it shows even before the file exists locally.
            string texto = anx.NomeAnexo;

            string text2 = size > 0 ? UtilString.FormateTamanhoArquivo(size) : "";
            var indicador = await anx.IndicadorCellAsync();

            var cel = this.CrieCelulaGenerica(
                "",
                texto,
                text2,
                anx,
                indicador,
                ""
                );
            cel.ShowProgressao = anx.Enviando || anx.Recebendo;

            Ret.Add(cel);
        }

        return Ret;
    }
    public async Task<List<CelulaGenericaViewModel>> AnexosEquipamentoToListCellAsync(List<EquipamentoAnexo> anexos)
    {

        List<CelulaGenericaViewModel> retorno = new List<CelulaGenericaViewModel>();

        foreach (EquipamentoAnexo anx in anexos)
        {
            // Mirrors the product attachment converter: a null-or-empty path gives no FileInfo and
            // no size text, and the title comes from NomeAnexo.
            FileInfo info = string.IsNullOrEmpty(anx.PathAnexo) ? null : new FileInfo(anx.PathAnexo);

            long size = info != null && info.Exists ? info.Length : 0;
            string texto = anx.NomeAnexo;
            string text2 = size > 0 ? UtilString.FormateTamanhoArquivo(size) : "";
            var indicador = await anx.IndicadorCellAsync();

            var vm = this.CrieCelulaGenerica("", texto, text2, anx, indicador, "");
            vm.ShowProgressao = anx.Enviando || anx.Recebendo;

            retorno.Add(vm);
        }

        return retorno;
    }

    public async Task<List<CelulaGenericaViewModel>> AnexosTarefaToListCellAsync(List<AnexoTarefa> L)
    {
        List<CelulaGenericaViewModel> Ret = new List<CelulaGenericaViewModel>();

        foreach (AnexoTarefa A in L)
        {
            // Task attachments read the path synchronously from ArquivoFull, whereas client and
            // invoice attachments await ArquivoFullAsync.
            FileInfo info = new FileInfo(A.ArquivoFull);

            long size = info.Exists ? info.Length : 0;

            string texto = info.Extension.Length > 0 ? info.Name.Replace(info.Extension, "") + info.Extension : info.Name;

            string text2 = size > 0 ? UtilString.FormateTamanhoArquivo(info.Length) : "";
            var indicador = await A.IndicadorCellAsync();

            var cel = this.CrieCelulaGenerica(
                "",
                texto,
                text2,
                A,
                indicador,
                ""
                );
            cel.ShowProgressao = A.Enviando || A.Recebendo;

            Ret.Add(cel);
        }

        return Ret;
    }

    public async Task<List<CelulaGenericaViewModel>> AnexosAusenciaToListCellAsync(List<AnexoAusenciaTarefa> lista)
    {
        List<CelulaGenericaViewModel> Ret = new List<CelulaGenericaViewModel>();

        foreach (AnexoAusenciaTarefa A in lista)
        {
            // Absence attachments follow the task attachment steps: a synchronous path, a name
            // rebuilt from the file, and a size shown only when the file exists.
            FileInfo info = new FileInfo(A.ArquivoFull);

            long size = info.Exists ? info.Length : 0;

            string texto = info.Extension.Length > 0 ? info.Name.Replace(info.Extension, "") + info.Extension : info.Name;

            string text2 = size > 0 ? UtilString.FormateTamanhoArquivo(info.Length) : "";

            var indicador = await A.IndicadorCellAsync(); 

            var cel = this.CrieCelulaGenerica(
                "",
                texto,
                text2,
                A,
                indicador,
                ""
                );
            
            cel.ShowProgressao = A.Enviando || A.Recebendo;

            Ret.Add(cel);
        }

        return Ret;
    }

    /// <summary>
    /// For every group, the message service is queried for history and for the unread count, so the
    /// cost grows with the number of groups. ToList runs all queries before returning.
    /// </summary>
    public List<CelulaContatoViewModel> GrupoToListCell(List<Grupo> grupos)
    {
        var servicoDeGrupo = ServicoDeMensagemGrupo.ObtenhaServico();
        return grupos.Select(grupo =>
        {
            var resultado = servicoDeGrupo.ObtenhaHistorico(grupo.Codigo, 0, 1);
            int qtdeNaoVisualizadas = servicoDeGrupo.ObtenhaQtdeMsgGrupoNaoVisualizadas(grupo.Codigo);
            // The preview text comes from the history entry whose delivery date equals the group's
            // last-message date. With no exact match the content is null.
            MensagemGrupo resultadoMaisRecente = resultado.FirstOrDefault(msg => msg.DataEntrega == grupo.DataUltimaMsg);
            return CrieCelulaContatoChat(EnumTipoContato.Grupo, resultadoMaisRecente?.MsgTexto, grupo.Descricao, grupo.DataUltimaMsg, qtdeNaoVisualizadas, grupo);
        }).ToList();
    }

    public List<CelulaContatoViewModel> UsuarioToListCell(List<Usuario> usuarios)
    {
        var servicoDeContato = ServicoDeMensagemPrivada.ObtenhaServico();
        // Per user, the received messages and the unread count are read. The preview is the
        // message delivered exactly at the user's DataUltimaMsg, or null when none matches, and
        // then the user's photo load is started.
        return usuarios.Select(usuario =>
        {
            var resultado = servicoDeContato.ObtenhaMensagensRecebidas(usuario.Codigo);
            int qtdeNaoVisualizadas = servicoDeContato.ObtenhaQtdeMensagensRecebidasNaoVisualizadas(usuario.Codigo);
            MensagemPrivada resultadoMaisRecente = resultado.FirstOrDefault(msg => msg.DataEntrega == usuario.DataUltimaMsg);
            CelulaContatoViewModel cel = CrieCelulaContatoChat(EnumTipoContato.Usuario, resultadoMaisRecente?.MsgTexto, usuario.Nome, usuario.DataUltimaMsg, qtdeNaoVisualizadas, usuario);

            cel.CarregueFotoDoUsuario();

            return cel;
        }).ToList();
    }

    /// <summary>
    /// Flattens budget lines grouped by date into a single list, marking only the first line of
    /// each date group. Dates with 2 and 1 lines produce flags true, false, true. Group order
    /// follows the dictionary's key enumeration.
    /// </summary>
    public List<CelulaResumoOrcamentoViewModel> OrcamentosToListCell(Dictionary<DateTime, List<ProdutoOrcamento>> L)
    {
        List<CelulaResumoOrcamentoViewModel> Ret = new List<CelulaResumoOrcamentoViewModel>();

        foreach (DateTime Key in L.Keys)
        {
            bool primeiro = true;
            foreach (ProdutoOrcamento P in L[Key])
            {
                Ret.Add(CelulaResumoOrcamentoViewModel.Crie(P, primeiro));
                primeiro = false;
            }
        }

        return Ret;
    }

    /// <summary>
    /// Maps the equipment's link type to the first tag's text. Link values not handled by the
    /// switch return an empty string.
    /// </summary>
    private string GetDecricaoVinculo(EquipamentoFull EquipamentoFull)
    {
        Equipamento E = EquipamentoFull.Equipamento;

        switch (E.Vinculo)
        {
            case Enumeradores.VinculoEquipamento.Base:
                {
                    return "estoque";
                }
            case Enumeradores.VinculoEquipamento.Cliente:
                {
                    return "no cliente";
                }
            case Enumeradores.VinculoEquipamento.Colaborador:
                {
                    return "meu inventário";
                }
            case Enumeradores.VinculoEquipamento.OutroColaborador:
                {
                    // For equipment held by another collaborator, the holder is looked up by
                    // CodigoEntidadeVinculado. The user's name is shown when found, otherwise the
                    // generic "com outro colaborador" text.
                    long CodigoTecnico = E.CodigoEntidadeVinculado;
                    Usuario Usuario = ServicoDeUsuario.ObtenhaServico().ObtenhaUsuario(CodigoTecnico);
                    if (Usuario == null)
                        return "com outro colaborador";
                    else
                        return Usuario.Nome;
                }
        }

        return string.Empty;
    }

    /// <summary>
    /// Equipment categories follow the catalog pattern: formatted description, no subtitle, Go
    /// indicator, with the category itself kept as Objeto.
    /// </summary>
    public List<CelulaGenericaViewModel> ListaCategoriasEquipamentoToCell(List<EquipamentoCategoria> L)
    {
        List<CelulaGenericaViewModel> Ret = new List<CelulaGenericaViewModel>();

        foreach (EquipamentoCategoria C in L)
        {
            Ret.Add(CrieCelulaGenerica(string.Empty, C.Descricao.FormataNome(), "", C, Enumeradores.IndicadorCellView.Go));
        }

        return Ret;
    }
}
