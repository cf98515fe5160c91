/*
 * Shows the photo answers to one checklist question in a carousel and lets the user add,
 * re-caption or delete them. The constructor renumbers the incoming answers if needed and loads
 * the non-deleted ones into the carousel. IncluirFoto finds the task, records a photo context,
 * opens the picker and appends the chosen images. EditarFoto fetches a missing thumbnail, then
 * hands the image to UtilPick with the Delete and Edit callbacks. The Respostas list is kept in
 * step with the carousel: every add or delete changes both.
 */
using QuaroTro.Telas.Componentes.Forms;
using QuaroTro.Util;
using CydaTro;
using CydaTro.Objetos;
using CydaTro.Servicos;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Xamarin.Essentials.Permissions;

namespace QuaroTro.Telas.Views.Agenda.Relatorio.Questionario
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuestionarioPerguntaFotos : ContentView
    {
        private readonly long CodigoTarefa;
        private readonly int codigoInternoTarefa;
        private readonly long CodigoChecklist;
        private readonly string IdItem;
        private readonly bool PodeEditar;
        readonly ServicoDeChecklist Servico;
        /// <summary>
        /// Receives the question code, the carousel's full image list, and whether the carousel
        /// already had images before the latest addition.
        /// </summary>
        private readonly Action<long, List<AppImagem>, bool> AcaoAtualizar;

        /// <summary>
        /// This is null until the constructor assigns BindingContext, so IncluirFoto and Edit
        /// depend on that assignment.
        /// </summary>
        private Pergunta Pergunta => base.BindingContext as Pergunta;
        private int CodigoEquipamento { get; set; }

        /// <summary>
        /// Holds the answers backing the carousel. Edit searches it by sequence number, and Delete
        /// removes entries from it.
        /// </summary>
        readonly List<Resposta> Respostas = new List<Resposta>();
        

        public QuestionarioPerguntaFotos(long codigoTarefa, int codigoInternoTarefa, long codigoChecklist, int codigoEquipamento, Pergunta pergunta, string idItem, List<Resposta> fotos, bool podeEditar, Action<long, List<AppImagem>, bool> acaoAtualizar)
        {
            CodigoEquipamento = codigoEquipamento;
            CodigoTarefa = codigoTarefa;
            this.codigoInternoTarefa = codigoInternoTarefa;
            CodigoChecklist = codigoChecklist;
            IdItem = idItem;
            PodeEditar = podeEditar;
            // Servico must be set before GetValideSequencial runs, because that method saves
            // renumbered answers through it.
            Servico = ServicoDeChecklist.ObtenhaServico();
            AcaoAtualizar = acaoAtualizar;
            var fotosAjustadas = GetValideSequencial(fotos);

            Respostas.AddRange(fotosAjustadas);

            InitializeComponent();

            BindingContext = pergunta;

            linkIncluirFoto.ComandoToque = new Command(IncluirFoto);
            linkIncluirFoto.IsVisible = PodeEditar;

            // Visibility depends on the raw list passed in, which may also hold answers marked as
            // deleted.
            carousel.IsVisible = fotos.Any();
            carousel.Toque = new Command(EditarFoto);
            carousel.ItemSource = new ObservableCollection<AppImagem>();
            // Only answers not flagged Excluida become carousel items.
            carousel.ItemSource.AddRangeAsync(FotoToAppImagem());
        }

        /// <summary>
        /// Renumbers only when there are two or more answers and none has a positive
        /// SequencialFoto. For example, three answers all at 0 become 0, 1 and 2 in list order,
        /// each saved. A single answer, or any list with a positive sequence, is returned
        /// unchanged. Edit matches photos by this number, so duplicates would make it update the
        /// wrong answer.
        /// </summary>
        List<Resposta> GetValideSequencial(List<Resposta> lista)
        {
            if (lista.Count > 1
                && !lista.Any(x => x.SequencialFoto > 0))
            {
                var validas = new List<Resposta>();
                var i = 0;
                foreach (var rsp in lista)
                {
                    rsp.SequencialFoto = i;
                    Servico.AtualizeSequencial(rsp);
                    validas.Add(rsp);
                    i++;
                }
                return validas;
            }

            return lista;
        }

        async void IncluirFoto()
        {
            var passouPorCapturaDeImagens = false;
            var contextoCriado = false;
            // Stays -2 in the error message if a failure happens before the task is found.
            int codigoInterno = -2;

            try
            {
                var contexto = new ContextoFotoQuestionario
                {
                    CodigoEquipamento = this.CodigoEquipamento,
                    CodigoQuestionario = CodigoChecklist,
                    IdItem = IdItem
                };

                // Looks up the task by its external code first, then by its internal code if that
                // finds nothing.
                var tarefa = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(CodigoTarefa, "") 
                    ?? ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(codigoInternoTarefa);

                if (tarefa == null)
                {
                    await UtilDisplayAlert.DisplayAlertOk("Houve um erro ao obter detalhes da tarefa", false);
                    UtilExcessao.TrateExcessao(new Exception($"Não foi possível obter a tarefa. Código externo: {CodigoTarefa} Código interno: {codigoInternoTarefa}"), false);
                    return;
                }

                codigoInterno = tarefa?.CodigoInterno ?? codigoInterno;

                // The context is stored as JSON under the task's internal code before the picker
                // opens.
                AmbienteForms.CrieContexto(Enumeradores.FotoBy.RespostaQuestionario, tarefa.CodigoInterno, contexto.ToJson());
                contextoCriado = true;
                var imagens = await UtilPick.Instancia.PickImagem(
                    UtilAmbiente.UserLogado.PodePegarFotoGaleria,
                    !PodeEditar,
                    false,
                    "Adicionar imagem",
                    true,
                    true,
                    false);

                // These flags and codigoInterno only feed the wrapped exception message, showing
                // how far the flow got.
                passouPorCapturaDeImagens = true;

                if (imagens != null && imagens.Any())
                {
                    carousel.IsVisible = true;

                    // Read before adding, so it is true only when images were already in the
                    // carousel.
                    var ehAtualizacao = carousel.ItemSource.Any();
                    await carousel.ItemSource.AddRangeAsync(imagens);
                    AcaoAtualizar?.Invoke(this.Pergunta.Codigo, this.carousel.ItemSource.ToList(), ehAtualizacao);

                    // The explicit cast throws InvalidCastException if a picked image's origin is
                    // not a Resposta.
                    var novasImagens = imagens.Select(x => (Resposta)x.ImagemOrigem);
                    this.Respostas.AddRange(novasImagens);
                }

            }
            catch (Exception ex)
            {
                throw new Exception($"tarefa: Ext {CodigoTarefa} Int {codigoInterno}; contexto criado: --{contextoCriado}--; obteve imagens: --{passouPorCapturaDeImagens}()--;  ", ex);
            }

        }

        /// <summary>
        /// obj is the tapped carousel index. If the thumbnail path is empty or its file is missing,
        /// an internet connection is required so the carousel can refresh before the image opens.
        /// </summary>
        async void EditarFoto(object obj)
        {
            if (carousel.ItemSource.Any() && obj is int indice)
            {
                var imagemSelecionada = carousel.ItemSource.ElementAt(indice);
                if (string.IsNullOrEmpty(imagemSelecionada.CaminhoThumb) || !new FileInfo(imagemSelecionada.CaminhoThumb).Exists)
                {
                    if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                    {
                        await UtilDisplayAlert.DisplayAlertOk("Não foi possível efetuar o download da imagem selecionada. Verifique sua conexão com a internet e tente novamente.", false);
                        return;
                    }

                    await carousel.TenteAtualizar();
                }

                await UtilPick.Instancia.TrataImagem(imagemSelecionada, Delete, Edit, !PodeEditar, true, false, PodeEditar, false);
            }
        }

        /// <summary>
        /// The answer is flagged Excluida and saved, not erased. It leaves the carousel and
        /// Respostas, and the carousel hides when it is emptied.
        /// </summary>
        private void Delete(AppImagem imagem)
        {
            if (imagem.ImagemOrigem is Resposta respostaAlterada)
            {
                respostaAlterada.Excluida = true;
                ServicoDeChecklist.ObtenhaServico().AtualizeRespostaExcluida(respostaAlterada);

                carousel.RemovaImagem(imagem);
                this.Respostas.Remove(respostaAlterada);

                if (carousel.ItemSource.Count == 0)
                    carousel.IsVisible = false;
            }
        }

        /// <summary>
        /// Applies each edited image's caption and sync flag to its matching answer and saves it.
        /// The thumbnail is refreshed even when no match is found.
        /// </summary>
        private void Edit(List<AppImagem> imagens)
        {
            if (imagens?.Count > 0)
            {
                foreach (var img in imagens)
                {
                    var resposta = img.ImagemOrigem;
                    if (resposta is Resposta respostaAlterada)
                    {
                        // The match uses task, checklist, question, item and sequence number,
                        // skipping deleted answers; CodigoTarefaAbs is compared against
                        // CodigoTarefa.
                        var find = Respostas.FirstOrDefault(r => r.CodigoTarefaAbs == CodigoTarefa
                                                                 && r.CodigoCheckList == CodigoChecklist
                                                                 && r.CodigoPergunta == Pergunta.Codigo
                                                                 && r.Id == IdItem
                                                                 && r.SequencialFoto == respostaAlterada.SequencialFoto
                                                                 && !r.Excluida);

                        if (find != null)
                        {
                            find.Observacao = img.Legenda;
                            find.Sync = img.Sync;
                            Servico.AtualizePerguntaFotoRespondida(find);
                        }

                        carousel.AtualizeThumb(img);
                    }
                }
            }
        }

        /// <summary>
        /// Built lazily, so it reflects Respostas at the time it is enumerated. DescricaoResposta
        /// serves as the image URL and Observacao as the caption.
        /// </summary>
        private IEnumerable<AppImagem> FotoToAppImagem()
        {
            return Respostas.Where(x => !x.Excluida).Select(resposta => new AppImagem
            {
                ImagemOrigem = resposta,
                CaminhoFull = resposta.PathFoto,
                CaminhoThumb = resposta.PathFotoThumb,
                Url = resposta.DescricaoResposta,
                Legenda = resposta.Observacao,
                Sync = resposta.Sync
            });
        }
    }
}
