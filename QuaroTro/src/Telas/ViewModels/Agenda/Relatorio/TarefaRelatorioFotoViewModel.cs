/*
 * Backs a screen that lists the photos attached to a task. It lets the user add photos, change
 * their captions and remove them, and it shows a subtitle comparing the number of saved photos
 * with the number the task type requires. The constructor loads the saved photo attachments into
 * Galeria. Adding runs AddFotoAsync, then ValideAdd, AddNovoFotoNaTarefa, ProcesseListaFotos and
 * SalveFoto. Each saved attachment becomes a cell whose edit and delete actions call back into
 * Edite and Delete. After every add or removal, the task screen is asked to reload and the pending
 * count is recomputed. PosConstrutor dereferences Navegacao, so it must run after that property is
 * assigned.
 */
using QuaroTro.Util;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Interfaces;
using CydaTro.Objetos;
using CydaTro.Servicos;
using System.Threading.Tasks;
using Xamarin.Forms;
using CydaTro;

namespace QuaroTro.Telas.ViewModels.Agenda.Relatorio
{

    public class TarefaRelatorioFotoViewModel : BaseViewModel, INavegacaoView
    {

        #region |   Atributos    |

        #region Private Atributos

        private Tarefa Tarefa { get; set; }
        private bool _ShowSubTitulo;
        private bool _ShowAddFoto;
        /// <summary>
        /// Starts true so the NovaFoto command can run before any add has happened.
        /// </summary>
        private bool _enableAddFoto = true;
        private string _SubTitulo;
        private bool _GaleriaAtualizando;
        private bool _ShowInfo;
        /// <summary>
        /// Set by AddFotoAsync while an add is in progress, so a second tap during that time
        /// returns at once.
        /// </summary>
        private bool _adicionandoFoto;
        /// <summary>
        /// Becomes true only once ValideAdd's check passes. From then on, ValideAdd returns true
        /// without asking again.
        /// </summary>
        private bool _ValidouAdd;

        #endregion

        #endregion

        #region |   Construtor   |


        /// <summary>
        /// Creates the empty gallery and then starts MostreInformacoes without awaiting it, so the
        /// photos and subtitle appear after the constructor has returned.
        /// </summary>
        public TarefaRelatorioFotoViewModel(Tarefa T)
        {
            this.Tarefa = T;
            this.Galeria = new ObservableCollection<CelulaImagemViewModel>();
            this.MostreInformacoes();
        }

        /// <summary>
        /// Does the same as the other constructor and then shows the photo-not-processed alert.
        /// Exceptions are shown on screen instead of being thrown to the caller.
        /// </summary>
        public TarefaRelatorioFotoViewModel(Tarefa T, ContextoFoto Contexto)
        {
            try
            {
                this.Tarefa = T;
                this.Galeria = new ObservableCollection<CelulaImagemViewModel>();
                this.MostreInformacoes();
                UtilDisplayAlert.ShowAlertaNaoProcessouFoto();
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        #endregion

        #region |   Propriedades   |

        public ObservableCollection<CelulaImagemViewModel> Galeria { get; set; }
        /// <summary>
        /// Each read builds a new Command. Its action runs AddFotoAsync and its can-execute check
        /// reads EnableAddFoto.
        /// </summary>
        public Command NovaFoto
        {
            get
            {
                return new Command(async () => { await AddFotoAsync(); },
                                              () => { return EnableAddFoto; });
            }
        }

        public NavegacaoViewModel Navegacao { get; set; }
        /// <summary>
        /// Holds whether the gallery had any photos at the moment PosConstrutor ran. SalveFake uses
        /// it to report success even after the user has deleted every photo.
        /// </summary>
        private bool IniciouComFoto { get; set; }

        #endregion

        #region Public Propriedades

        public bool ShowSubTitulo
        {
            get
            {
                return _ShowSubTitulo;
            }
            set
            {
                SetProperty(ref _ShowSubTitulo, value);
            }
        }

        public bool ShowAddFoto
        {
            get
            {
                return _ShowAddFoto;
            }
            set
            {
                SetProperty(ref _ShowAddFoto, value);
            }
        }

        public bool EnableAddFoto
        {
            get
            {
                return _enableAddFoto;
            }
            set
            {
                SetProperty(ref _enableAddFoto, value);
                NovaFoto.ChangeCanExecute();
            }
        }

        public string SubTitulo
        {
            get
            {
                return _SubTitulo;
            }
            set
            {
                SetProperty(ref _SubTitulo, value);
            }
        }

        public bool GaleriaAtualizando
        {
            get
            {
                return _GaleriaAtualizando;
            }
            set

            {
                SetProperty(ref _GaleriaAtualizando, value);
            }
        }

        public bool ShowInfo
        {
            get
            {
                return _ShowInfo;
            }
            set
            {
                SetProperty(ref _ShowInfo, value);
            }
        }

        #endregion

        #region Public Métodos

        public void PosConstrutor()
        {
            this.Navegacao.TextoSegundoBotao = "Salvar";
            // The second navigation button, labelled "Salvar", runs SalveFake.
            this.Navegacao.SegundoBotao = new Command(this.SalveFake);
            this.IniciouComFoto = this.Galeria.Count > 0;
        }

        /// <summary>
        /// Writes nothing itself, because photos are saved as they are added. If the gallery has
        /// photos, or is empty but started with photos, it confirms success and goes back. If it is
        /// empty and also started empty, it asks whether to leave and goes back only on "Sim".
        /// Example: the screen opened with 2 photos and the user deleted both; Count is 0 and
        /// IniciouComFoto is true, so the success message is shown.
        /// </summary>
        private async void SalveFake()
        {
            bool SalvouSemFoto = false;
            if (this.Galeria.Count > 0 || (this.Galeria.Count.Equals(0) && this.IniciouComFoto))
            {
                await UtilDisplayAlert.DisplayAlertOk("Informações salvas com sucesso", false);
                SalvouSemFoto = true;
            }
            else
            {
                SalvouSemFoto = await UtilDisplayAlert.DisplayAlertYesNo("Você não inseriu nenhuma foto, deseja sair?",
                   "Velnevia", "Sim", "Não");
            }

            if (SalvouSemFoto)
            {
                // StartNew with an async lambda returns a Task<Task>. This await therefore
                // finishes when the lambda reaches its first await, and the back navigation
                // follows about 500 ms later on that separate task.
                await Task.Factory.StartNew(async () =>
                {
                    await Task.Delay(500);
                    VelneviaNavegacao.Voltar(true);
                });
            }
        }

        #endregion

        #region Private Métodos

        /// <summary>
        /// Shows the add button only when the task's PodeEditar is Ok. It then loads the images and
        /// after that the pending count. Because the method is async void, errors are shown on
        /// screen here instead of reaching the constructor.
        /// </summary>
        private async void MostreInformacoes()
        {
            try
            {
                this.ShowAddFoto = Tarefa.PodeEditar == Enumeradores.EdicaoTarefa.Ok;

                await this.ShowImagensAsync();
                await UpdateQtdePendenciasAsync();
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        /// <summary>
        /// Runs on a background task. It looks among the obligations of the task's TipoDaVisita for
        /// the one whose Valor is the Fotos obligation; that obligation's ChaveNumero is the
        /// required photo count. When TipoDaVisita is 0 or less, or there is no such obligation,
        /// the subtitle is left untouched. Example: 1 photo saved with ChaveNumero 3 shows "1 de
        /// 3"; 3 photos saved hides the subtitle.
        /// </summary>
        private async Task UpdateQtdePendenciasAsync()
        {
            await Task.Factory.StartNew(() =>
            {
                ObgTipoTarefa Obg = this.Tarefa.TipoDaVisita > 0 ?
                                    ServicoDeTarefa.ObtenhaServico().ObtenhaObrigacoesTarefa(this.Tarefa.TipoDaVisita).FirstOrDefault(o => o.Valor == (int)Enumeradores.ObrigacaoTipoDeTarefa.Fotos) : null;
                if (Obg != null)
                {
                    int QuantidadeSalvo = ServicoDeTarefa.ObtenhaServico().ObtenhaAnexos(Tarefa.CodigoInterno, Enumeradores.TipoAnexo.Foto).Count;
                    // Runs whenever the photo obligation exists, before the saved count is
                    // compared with the required count.
                    ServicoDeTarefa.ObtenhaServico().AtualizePendenciaTarefa(true, this.Tarefa.CodigoTarefa);
                    if (QuantidadeSalvo < Obg.ChaveNumero)
                    {
                        this.ShowSubTitulo = true;
                        this.SubTitulo = string.Format("{0} de {1}", QuantidadeSalvo, Obg.ChaveNumero);
                        return;
                    }
                    this.ShowSubTitulo = false;
                }
            });
        }

        private async Task AddFotoAsync()
        {
            // Two guards apply: _adicionandoFoto and EnableAddFoto. The finally block resets both,
            // so the button comes back even if validation, picking or saving throws.
            if (this._adicionandoFoto) { return; }
            try
            {
                if (this.EnableAddFoto == false) { return; }
                this._adicionandoFoto = true;
                this.EnableAddFoto = false;

                // ValideAdd asks until a check passes; later adds then reuse true.
                if (await this.ValideAdd())
                {
                    // Only Ok adds a photo and NaoPodeByFinalizacao shows the cannot-edit alert.
                    // Any other PodeEditar value does nothing.
                    switch (this.Tarefa.PodeEditar)
                    {
                        case Enumeradores.EdicaoTarefa.Ok:
                            await this.AddNovoFotoNaTarefa(false);
                            break;
                        case Enumeradores.EdicaoTarefa.NaoPodeByFinalizacao:
                            await UtilDisplayAlert.ShowAlertNaoPodeEditarTarefa(true);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
            }
            finally
            {
                this._adicionandoFoto = false;
                this.EnableAddFoto = true;
            }
        }

        /// <summary>
        /// Marks validation as done only when it passes, so a refusal is checked again on the next
        /// attempt.
        /// </summary>
        private async Task<bool> ValideAdd()
        {
            bool SemErro = true;
            if (this._ValidouAdd == false)
            {
                SemErro = await UtilTarefa.Instancia.ValideInsercaoDeDadosTarefaNaoIniciada(this.Tarefa);
                this._ValidouAdd = SemErro;
            }
            return SemErro;
        }

        /// <summary>
        /// AddFotoAsync always passes false. That path first creates the photo context for this
        /// task's CodigoInterno and then opens the picker, allowing gallery choice only when the
        /// logged user has PodePegarFotoGaleria. The finally block clears GaleriaAtualizando, which
        /// ProcesseListaFotos sets.
        /// </summary>
        private async Task AddNovoFotoNaTarefa(bool DiretoDaGaleria)
        {
            try
            {
                #region Tratamento inicial de imagens
                if (DiretoDaGaleria == false)
                {
                    AmbienteForms.CrieContexto(Enumeradores.FotoBy.Tarefa, Tarefa.CodigoInterno);
                }

                List<AppImagem> imagens = DiretoDaGaleria == true ? await UtilPick.Instancia.ObtenhaImagemByGaleriaAsync(false)
                                                                  : await UtilPick.Instancia.PickImagem(UtilAmbiente.UserLogado.PodePegarFotoGaleria, false, false);

                #endregion

                await ProcesseListaFotos(imagens);
            }
            catch (Exception e)
            {
                UtilEx.MostreExTela(e);
            }
            finally
            {
                this.GaleriaAtualizando = false;
            }
        }

        /// <summary>
        /// A null or empty list only writes the trace. Otherwise the images are sorted by name, and
        /// each one is saved as an attachment and inserted at index 0. The last image in sorted
        /// order therefore ends up on top: sorted a, b, c are shown as c, b, a.
        /// </summary>
        private async Task ProcesseListaFotos(List<AppImagem> imagens)
        {
            UtilTrace.Instancia.TraceAcao("Tarefa/Foto/Nova foto");
            if ((imagens != null) && imagens.Any())
            {
                this.GaleriaAtualizando = true;
                IEnumerable<AppImagem> ImagensOrdenadas = UtilImagem.OrdenarFotosPorNome(imagens);

                // The edit permission is computed once for the whole batch, not once per image.
                bool PodePegarFotoGaleria = this.TemPermissaoParaEditarFoto();

                foreach (AppImagem anexo in ImagensOrdenadas)
                {
                    AnexoTarefa AnexoAdded = SalveFoto(anexo);

                    // Links the image to its saved attachment. Edite and RemovaFoto later cast
                    // ImagemOrigem back to AnexoTarefa.
                    anexo.ImagemOrigem = AnexoAdded;
                    CelulaImagemViewModel CellImg = AppImagemToCell(anexo, PodePegarFotoGaleria);
                    Galeria.Insert(0, CellImg);
                    this.ShowInfo = false;
                }
                VelneviaNavegacao.Reload(Enumeradores.Reload.Tarefa, this.Tarefa);
                await UpdateQtdePendenciasAsync();
            }
        }

        /// <summary>
        /// Builds a new attachment with code 0, the .png extension, the logged user's code and the
        /// image's full path. CodigoTarefa is then taken from a freshly reloaded copy of the task,
        /// not from the held instance, and the thumbnail path is set before the attachment is
        /// saved.
        /// </summary>
        private AnexoTarefa SalveFoto(AppImagem anexo)
        {
            ServicoDeTarefa iServTarefa = ServicoDeTarefa.ObtenhaServico();
            AnexoTarefa AnexoAdded = new AnexoTarefa(0, this.Tarefa.CodigoInterno, this.Tarefa.CodigoTarefa,
                                                     Enumeradores.TipoAnexo.Foto,
                                                     anexo.Legenda, anexo.Rotacao, string.Empty,
                                                     UtilAmbiente.UserLogado.Codigo, ".png", string.Empty,
                                                     false, anexo.CaminhoFull);

            Tarefa Registro = this.Tarefa.Reload(false);
            AnexoAdded.CodigoTarefa = Registro.CodigoTarefa;
            AnexoAdded.ThumbPath = anexo.CaminhoThumb;
            iServTarefa.SalveAnexo(AnexoAdded);
            return AnexoAdded;
        }

        /// <summary>
        /// Clears the gallery, reloads the task and reads its photo attachments. The cells are
        /// built in a separate list and then added to Galeria in a single range call. When there
        /// are no attachments, ShowInfo is set instead.
        /// </summary>
        private async Task ShowImagensAsync()
        {
            try
            {
                this.GaleriaAtualizando = true;

                await Galeria.ClearSafeAsync();

                Tarefa RelatorioReload = this.Tarefa.Reload(false);
                List<AnexoTarefa> Imagens = ServicoDeTarefa.ObtenhaServico().ObtenhaAnexos(RelatorioReload.CodigoInterno, Enumeradores.TipoAnexo.Foto);
                if (Imagens.Count > 0)
                {
                    ObservableCollection<CelulaImagemViewModel> listaDeCelulas = new ObservableCollection<CelulaImagemViewModel>();
                    foreach (AnexoTarefa imagemTarefa in Imagens)
                    {
                        // The permission is evaluated again for every cell, and the cell's
                        // TemPermissaoAcessoEditar is set again from a fresh call.
                        CelulaImagemViewModel cell = AppImagemToCell(imagemTarefa.ToAppImagem(), TemPermissaoParaEditarFoto());
                        cell.TemPermissaoAcessoEditar = TemPermissaoParaEditarFoto();
                        await listaDeCelulas.AddSafeAsync(cell);
                    }
                    this.Galeria.AddRangeSafe(listaDeCelulas, false);
                }
                else
                {
                    this.ShowInfo = true;
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
            finally
            {
                this.GaleriaAtualizando = false;
            }
        }

        /// <summary>
        /// Starts from the user's PodeEditarTarefa. A checked-out task forces the result to false
        /// when the user may not edit checked-out tasks. Example: PodeEditarTarefa true, CheckOut
        /// true and EditaTarefaCheckout false give false.
        /// </summary>
        public bool TemPermissaoParaEditarFoto()
        {
            bool temPermissaoEditarFoto = UtilAmbiente.UserLogado.PodeEditarTarefa;
            if (this.Tarefa.CheckOut && (UtilAmbiente.UserLogado.EditaTarefaCheckout == false))
            {
                temPermissaoEditarFoto = false;
            }
            return temPermissaoEditarFoto;
        }

        /// <summary>
        /// Connects the cell's edit and delete actions to Edite and Delete, passing the cell's
        /// image back to them.
        /// </summary>
        private CelulaImagemViewModel AppImagemToCell(AppImagem A, bool temPermissaoAcessoEditar)
        {
            return new CelulaImagemViewModel(A, temPermissaoAcessoEditar)
            {
                AcaoEditar = Edite,
                AcaoExcluir = Delete
            };
        }

        /// <summary>
        /// Opens the image handler with RemovaFoto as its removal callback, read-only when the user
        /// has no edit permission. Only the caption of the first returned image is used. The cell
        /// is found by reference to the same AppImagem.
        /// </summary>
        private async void Edite(AppImagem A)
        {
            List<AppImagem> PickEdit =  await UtilPick.Instancia.TrataImagem(A, 
                                                 this.RemovaFoto, null,
                                                 !TemPermissaoParaEditarFoto() ,
                                                 true, false, TemPermissaoParaEditarFoto());
            if (PickEdit != null)
            {
                if (PickEdit?.Count > 0)
                {
                    this.GaleriaAtualizando = true;
                    await Task.Run(async () =>
                    {
                        try
                        {
                            await Task.Delay(500);
                            string Legenda = PickEdit.FirstOrDefault().Legenda;
                            CelulaImagemViewModel cellFind = this.Galeria.FirstOrDefault(a => a.Imagem == A);
                            if (cellFind != null)
                            {
                                // The comparison ignores case, so changing only the letter case of
                                // a caption saves nothing.
                                if (!string.Equals(cellFind.Legenda, Legenda, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    AnexoTarefa Anexo = (A.ImagemOrigem as AnexoTarefa).Reload();
                                    ServicoDeTarefa.ObtenhaServico().AtualizeLegendaAnexo(Anexo.Codigo, Legenda);

                                    // The server copy of the caption is updated only when the
                                    // reloaded attachment's CodigoAbs is above zero. The local
                                    // copy was already updated on the line before.
                                    if (Anexo.CodigoAbs > 0)
                                    {
                                        ServicoDeTarefa.ObtenhaServico().AtualizeLegendaAnexoToServer(Anexo.CodigoAbs, Legenda);
                                    }

                                    cellFind.Legenda = Legenda;
                                    // The caption is shown only when it is not empty.
                                    cellFind.ShowLegenda = !string.IsNullOrEmpty(Legenda);
                                    UtilTrace.Instancia.TraceAcao("Tarefa/Foto/Altera legenda foto");
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            UtilEx.MostreExTela(ex);
                        }
                        finally
                        {
                            this.GaleriaAtualizando = false;
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Removes the photo and writes the trace only when the user answers "Sim".
        /// </summary>
        private async void Delete(AppImagem A)
        {
            if (await UtilDisplayAlert.DisplayAlertYesNo("Confirma exclusão da foto?", "Velnevia","Sim","Não"))
            {
                RemovaFoto(A);
                UtilTrace.Instancia.TraceAcao("Tarefa/Foto/Remove foto");
            }
        }

        /// <summary>
        /// Also passed to the image handler as its removal callback. The attachment is reloaded so
        /// that its current Enviando state is checked; while it is still being sent, removal is
        /// refused with a message. With CodigoAbs above zero the attachment is marked as deleted,
        /// otherwise it is deleted from storage. After that the cell is dropped, the empty-gallery
        /// info is shown when nothing is left, the task screen reloads and the count is recomputed.
        /// </summary>
        public async void RemovaFoto(AppImagem imagem)
        {
            AnexoTarefa CurrAnexo = ((AnexoTarefa)imagem.ImagemOrigem).Reload();
            if (!CurrAnexo.Enviando)
            {
                this.GaleriaAtualizando = true;
                try
                {
                    if (CurrAnexo.CodigoAbs > 0)
                    {
                        ServicoDeTarefa.ObtenhaServico().AtualizeAnexoExcluido(CurrAnexo.Codigo);
                    }
                    else
                    {
                        ServicoDeTarefa.ObtenhaServico().ExcluaAnexo(CurrAnexo.Codigo);
                    }
                    var cell = Galeria.FirstOrDefault( a => a.Imagem == imagem);
                    if (cell != null)
                    {
                        if (Galeria.Contains(cell))
                        {
                            Galeria.Remove(cell);
                            if (Galeria.Count.Equals(0))
                            {
                                this.ShowInfo = true;
                            }
                            VelneviaNavegacao.Reload(Enumeradores.Reload.Tarefa, this.Tarefa);
                            await UpdateQtdePendenciasAsync();
                        }
                    }
                }
                catch (Exception ex)
                {
                    UtilEx.MostreExTela(ex);
                }
                finally
                {
                    this.GaleriaAtualizando = false;
                }
            }
            else
            {
                await UtilDisplayAlert.DisplayAlertOk("Não foi possível excluir a foto, ela ainda está sendo processada.");
            }
        }

#endregion
        
        #region Interfaces 

        /// <summary>
        /// Required by INavegacaoView. It is empty, so reload requests sent to this screen do
        /// nothing here.
        /// </summary>
        public void Reload(Enumeradores.Reload r, object o)
        {
           
        }


        #endregion


    }
}
