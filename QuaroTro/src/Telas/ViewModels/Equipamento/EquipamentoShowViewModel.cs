/*
 * Backs the equipment detail screen: it copies fields of an EquipamentoFull into bindable
 * properties, loads the equipment photo, decides which actions the logged-in user may see, and
 * opens related screens. PosConstrutor does all the filling: it awaits the photo loading first,
 * then sets text, visibility and permission flags through the Set methods. The photo comes from a
 * local thumbnail, from a thumbnail made out of the local full-size photo, or from a download of
 * the image URL, each new path being persisted through ServicoDeEquipamento. Reload with
 * Reload.Equipamento fetches the equipment again and reruns PosConstrutor.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using QuaroTro.Telas.ViewModels.Agenda;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Telas.Views.Agenda;
using QuaroTro.Telas.Views.Equipamento;
using QuaroTro.Util;
using CydaTro.Objetos;
using CydaTro.Objetos.Equipamentos;
using CydaTro.Servicos;
using Xamarin.Essentials;
using Xamarin.Forms;
using CydaTro;
using static Enumeradores;

namespace QuaroTro.Telas.ViewModels.Equipamento
{
    public class EquipamentoShowViewModel : BaseViewModel, INavegacaoView
    {
        /// <summary>
        /// Public and replaced by Reload, so code holding it should read it again after a reload.
        /// </summary>
        public EquipamentoFull EquipamentoFull;

        public EquipamentoShowViewModel(EquipamentoFull equipamento)
        {
            EquipamentoFull = equipamento;
            AbraListaDeAnexos = new Command(AcaoAbraListaDeAnexos);
            AbraListaDeEspecificacoes = new Command(AcaoAbraListaDeEspecificacoes);
        }
        #region Interface
        public NavegacaoViewModel Navegacao { get; set; }
        /// <summary>
        /// async void, so a caller cannot await it; the photo is handled before any text is set.
        /// </summary>
        public async void PosConstrutor()
        {
            await CarregueImagemAsync();
            Nome = EquipamentoFull.Equipamento.Nome;
            Descricao = EquipamentoFull.Equipamento.Descricao;
            showDescricao = string.IsNullOrEmpty(EquipamentoFull.Equipamento.Descricao) ? false : true;
            
            // A Colaborador user sees the edit action only on equipment they created; every other
            // user type always sees it.
            if(UtilAmbiente.UserLogado.TipoUsuario == (int)Enumeradores.TipoUsuario.Colaborador)
            {
                showEditEquip = EquipamentoFull.Equipamento.CriadoPorMim? true:false;
            }
            else
            {
                showEditEquip = true;
            }
            VerificaPermissaoVincularColaborador();
            SetIdentificador();
            SetVinculo();
            SetCategoria();
            SetEquipamentoAssociado();
            SetDataDeValidade();
            SetAddBotaoNovaTarefa();
            // The attachment and specification entries are shown only when the equipment has at
            // least one item of that kind.
            ShowAnexos = EquipamentoFull.Anexos.Any() ? true : false;
            ShowEspecificacoes = EquipamentoFull.Especificacoes.Any() ? true : false;


        }


        /// <summary>
        /// Only Reload.Equipamento is handled; when the refetch returns null the current object is
        /// kept but PosConstrutor still runs again.
        /// </summary>
        public void Reload(Enumeradores.Reload r, object o)
        {
            try
            {
                if (r == Enumeradores.Reload.Equipamento)
                {
                    var equipfull = ServicoDeEquipamento.Instancia.GetEquipamentoFull(EquipamentoFull.Equipamento.CodigoApp);

                    if (equipfull != null)
                        EquipamentoFull = equipfull;
                    PosConstrutor();
                }
            }
            catch { }


        }

        /// <summary>
        /// A new Command is built on every read of this property.
        /// </summary>
        public Command abraFoto => new Command(AbraFotoEquipamento);

        private async void AbraFotoEquipamento()
        {
            // Opens the full-size photo only when its file is on the device; otherwise the tap
            // does nothing.
            FileInfo file = string.IsNullOrWhiteSpace(EquipamentoFull.Equipamento.PathFotoTamanhoMax) ? null : new System.IO.FileInfo(EquipamentoFull.Equipamento.PathFotoTamanhoMax);

            if (file != null && file.Exists)
            {
                await AmbienteForms.Instancia.OpenFile(file.FullName, EquipamentoFull.Equipamento.UrlImagem);
            }
        }

        /// <summary>
        /// The new-task action appears only for equipment linked to a client found locally, and
        /// only when the app allows opening tasks.
        /// </summary>
        void SetAddBotaoNovaTarefa()
        {
            showAddNovaTarefa = false;

            if (EquipamentoFull.Equipamento.Vinculo == VinculoEquipamento.Cliente)
            {
                var cliente = ServicoDeCliente.ObtenhaServico().ObtenhaCliente(EquipamentoFull.Equipamento.CodigoEntidadeVinculado);

                showAddNovaTarefa = cliente != null && UtilAmbiente.PodeAbrirTarefaNoApp? true: false;
            }
        }

        private void VerificaPermissaoVincularColaborador()
        {
            // User types numerically above Colaborador may always edit; a Colaborador may edit
            // only equipment linked to them as Colaborador.
            if ((UtilAmbiente.UserLogado.TipoUsuario > (int)Enumeradores.TipoUsuario.Colaborador) ||
                ((EquipamentoFull.Equipamento.CodigoEntidadeVinculado == UtilAmbiente.UserLogado.Codigo) && (EquipamentoFull.Equipamento.Vinculo == VinculoEquipamento.Colaborador)))
            {
                PermissaoParaEditar = true;
            }
            else
            {
                PermissaoParaEditar = false;
            }
        }
        #endregion
        #region Local

        /// <summary>
        /// Tries three sources in order: an existing detail thumbnail, a thumbnail made from the
        /// local full-size photo, then a download of the image URL; with none of them the
        /// placeholder icon is shown.
        /// </summary>
        private async Task CarregueImagemAsync()
        {

            var equipamento = EquipamentoFull.Equipamento;
            string path = equipamento.PathFotoThumbDetalhes;

            if (!string.IsNullOrWhiteSpace(path) && new System.IO.FileInfo(path).Exists)
            {
                Imagem = ImageSource.FromFile(equipamento.PathFotoThumbDetalhes);
                ShowImage = true;
                return;
            }
            else if (!string.IsNullOrWhiteSpace(equipamento.PathFotoTamanhoMax) && new System.IO.FileInfo(equipamento.PathFotoTamanhoMax).Exists)
            {
                // Makes a thumbnail with 500 as the size argument; an empty result means resizing
                // failed and the icon is shown instead.
                var path_thumb = await ImagemForms.Instancia.Redimensione(equipamento.PathFotoTamanhoMax, 500);

                if (string.IsNullOrWhiteSpace(path_thumb))
                {
                    ShowImageIcon = true;
                    return;
                }

                equipamento.PathFotoThumbDetalhes = path_thumb;

                // Persisted so the next time this screen opens the first branch finds the
                // thumbnail and skips resizing.
                ServicoDeEquipamento.Instancia.UpdatePathEquipamentoDetalhes(equipamento.CodigoApp, path_thumb);

                Imagem = ImageSource.FromFile(path_thumb);
                ShowImage = true;
                return;
            }

            ///caso não tenha nada no aparelho verificar se tem a URLL, caso sim, baixa.
            if (UtilString.UrlEhValida(equipamento.UrlImagem))
            {
                // Not awaited, so this returns at once and the image flags stay as they were until
                // the download finishes and loads the picture.
                DownloadImageAsync();
                return;
            }


            ShowImageIcon = true;


        }

        /// <summary>
        /// After a successful download both paths are stored and persisted, then
        /// CarregueImagemAsync runs again and finds the files on disk. A result other than Ok
        /// changes nothing, so the screen keeps whatever image state it had.
        /// </summary>
        private async Task DownloadImageAsync()
        {
            var equipamento = EquipamentoFull.Equipamento;
            if (!UtilString.UrlEhValida(equipamento.UrlImagem))
                return;

            try
            {
                CydaTro.Objetos.RetornoDownload download = await UtilAwsS3.Download(equipamento.UrlImagem);

                if (download.Retorno == Enumeradores.RetornoDownload.Ok)
                {
                    string path = download.Arquivo;

                    equipamento.PathFotoTamanhoMax = path;
                    // If this resize returns an empty path, the rerun of CarregueImagemAsync falls
                    // to its second branch, tries the resize once more, and shows the icon if that
                    // fails too.
                    equipamento.PathFotoThumbDetalhes = await ImagemForms.Instancia.Redimensione(path, 500);
                    ServicoDeEquipamento.Instancia.UpdateAllThumbs(equipamento);
                    await CarregueImagemAsync();
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }



        }
        #endregion




        #region Atributos privados
        private bool _showImageIcon;
        private ImageSource _imagem;
        private bool _showImage;
        private string _nome;
        private bool _PermissaoParaEditar;
        private string _descricao;
        private bool _showIdentificador;
        private string _identificador;
        private string _vinculo;
        private bool _showCategoria;
        private string _categoria;
        private bool _showEquipamentoAssociado;
        private string _equipamentoAssociado;
        private bool _showDataValidade;
        private string _dataValidade;
        private bool _showAnexos;
        private bool _showEspecificacoes;
        private bool _showDescricao;
        private bool _showEditEquip;
        private bool _showAddNovaTarefa;
        #endregion

        #region Atributos publicos

        public Command AbraListaDeAnexos { get; set; }
        public Command AbraListaDeEspecificacoes { get; set; }
        public Command EditarEquip => new Command(EditarEquipamento);
        /// <summary>
        /// ShowImageIcon and ShowImage exclude each other: setting either to true sets the other to
        /// false, while setting one to false leaves the other alone.
        /// </summary>
        public bool ShowImageIcon { get => _showImageIcon; set { SetProperty(ref _showImageIcon, value); if (value) ShowImage = false; } }
        public ImageSource Imagem { get => _imagem; set => SetProperty(ref _imagem, value); }
        public bool ShowImage { get => _showImage; set { SetProperty(ref _showImage, value); if (value) ShowImageIcon = false; } }
        public string Nome { get => _nome; set => SetProperty(ref _nome, value); }
        public bool PermissaoParaEditar { get => _PermissaoParaEditar; set => SetProperty(ref _PermissaoParaEditar, value); }
        public string Descricao { get => _descricao; set => SetProperty(ref _descricao, value); }
        public bool ShowIdentificador { get => _showIdentificador; set => SetProperty(ref _showIdentificador, value); }
        public string Identificador { get => _identificador; set => SetProperty(ref _identificador, value); }
        public string Vinculo { get => _vinculo; set => SetProperty(ref _vinculo, value); }
        public bool ShowCategoria { get => _showCategoria; set => SetProperty(ref _showCategoria, value); }
        public string Categoria { get => _categoria; set => SetProperty(ref _categoria, value); }
        public bool ShowEquipamentoAssociado { get => _showEquipamentoAssociado; set => SetProperty(ref _showEquipamentoAssociado, value); }
        public string EquipamentoAssociado { get => _equipamentoAssociado; set => SetProperty(ref _equipamentoAssociado, value); }
        public bool ShowDataValidade { get => _showDataValidade; set => SetProperty(ref _showDataValidade, value); }
        public string DataValidade { get => _dataValidade; set => SetProperty(ref _dataValidade, value); }
        public bool ShowAnexos { get => _showAnexos; set => SetProperty(ref _showAnexos, value); }
        public bool ShowEspecificacoes { get => _showEspecificacoes; set => SetProperty(ref _showEspecificacoes, value); }
        public bool showDescricao { get => _showDescricao; set => SetProperty(ref _showDescricao, value); }
        public bool showEditEquip { get => _showEditEquip; set => SetProperty(ref _showEditEquip, value); }
        public bool showAddNovaTarefa { get => _showAddNovaTarefa; set => SetProperty(ref _showAddNovaTarefa, value); }

        #endregion

        #region Funções
        /// <summary>
        /// Opens the attachment list for this equipment; that view model then needs
        /// PosConstrutorAsync to fill its cells.
        /// </summary>
        private async void AcaoAbraListaDeAnexos()
        {
            await VelneviaNavegacao.PushNavegacao<EquipamentoAnexoViewModel, EquipamentoAnexoView>(true, EquipamentoFull);

        }

        /// <summary>
        /// Opens the specification list, passing only the equipment's specification list.
        /// </summary>
        private async void AcaoAbraListaDeEspecificacoes()
        {
            await VelneviaNavegacao.PushNavegacao<EquipamentoEspecificaoViewModel, EquipamentoEspecificacaoView>(true, EquipamentoFull.Especificacoes);
        }

        void SetIdentificador()
        {
            if (string.IsNullOrWhiteSpace(EquipamentoFull.Equipamento.Identificador))
            {
                ShowIdentificador = false;
                return;
            }
            else
            {
                ShowIdentificador = true;
                Identificador = EquipamentoFull.Equipamento.Identificador;
            }
        }

        /// <summary>
        /// Builds the link label from the link type; for a client it is that client's name, or null
        /// when the client is not found locally, and any other value leaves the label unchanged.
        /// </summary>
        void SetVinculo()
        {
            switch (EquipamentoFull.Equipamento.Vinculo)
            {
                case VinculoEquipamento.Base:
                    {
                        Vinculo = "Estoque (Sua empresa)";
                        break;
                    }
                case VinculoEquipamento.Cliente:
                    {
                        var cliente = ServicoDeCliente.ObtenhaServico().ObtenhaCliente(EquipamentoFull.Equipamento.CodigoEntidadeVinculado);
                        Vinculo = cliente?.Nome;
                        break;
                    }
                case VinculoEquipamento.OutroColaborador:
                    {
                        Vinculo = "Em uso por outro colaborador";
                        break;
                    }
                case VinculoEquipamento.Colaborador:
                    {
                        Vinculo = "Você (Meus equipamentos)";
                        break;
                    }
            }
        }

        void SetCategoria()
        {
            // A missing category or one with a blank description hides the category row.
            var categoria = ServicoDeEquipamento.Instancia.GetCategoria((long)EquipamentoFull.Equipamento.CodigoCategoria);
            Categoria = categoria?.Descricao;
            ShowCategoria = string.IsNullOrWhiteSpace(categoria?.Descricao) ? false : true;
        }

        /// <summary>
        /// The associated equipment row is shown only when the lookup finds an equipment with a
        /// non-blank name.
        /// </summary>
        void SetEquipamentoAssociado()
        {
            var equipassociado = ServicoDeEquipamento.Instancia.GetEquipamento(Convert.ToInt64(EquipamentoFull.Equipamento.CodigoEquipamentoAssociado));
            EquipamentoAssociado = equipassociado?.Nome;
            ShowEquipamentoAssociado = string.IsNullOrWhiteSpace(equipassociado?.Nome) ? false : true;
        }

        void SetDataDeValidade()
        {
            // Both null and the default DateTime count as no date; otherwise the date is shown as
            // two-digit day, two-digit month and four-digit year separated by slashes.
            if (EquipamentoFull.Equipamento.DataDeValidade != null && EquipamentoFull.Equipamento.DataDeValidade != new DateTime())
            {
                ShowDataValidade = true;
                DataValidade = EquipamentoFull.Equipamento.DataDeValidade.Value.ToString("dd/MM/yyyy");
            }

            else
                ShowDataValidade = false;
        }

        private async void EditarEquipamento()
        {
            await UtilEquipamento.Intancia.NovoEquipamento(EquipamentoFull.Equipamento);
        }

        /// <summary>
        /// Opens a task for the client the equipment is linked to: the answer to the on-site
        /// question picks ByTarefaNoLocal or ByCliente, the trip start is now, and a saved task
        /// gets the equipment added to it before sync starts. If the client is not found locally,
        /// reading its name throws and the error is shown.
        /// </summary>
        private async void NovaTarefaByEquipamento()
        {
            try
            {
                var Cliente = ServicoDeCliente.ObtenhaServico().ObtenhaCliente(EquipamentoFull.Equipamento.CodigoEntidadeVinculado);

                bool no_local = await UtilDisplayAlert.DisplayAlertYesNo($"Este equipamento está vinculado ao cliente {UtilString.FormataNome(Cliente.Nome)}. Você já está no local?",
                "Velnevia", "Sim", "Não");

                DateTime? newDateInicioDeslocamento = new DateTime?(UtilData.Now());
                Enumeradores.ContextoCriacaoTarefa contextoNovaTarefa = Enumeradores.ContextoCriacaoTarefa.ByTarefaNoLocal;
                if (!no_local)
                {
                    contextoNovaTarefa = ContextoCriacaoTarefa.ByCliente;
                }

                Tarefa TarefaSalva = await UtilTarefa.Instancia.NovaTarefa(UtilAmbiente.UserLogado.Codigo, Cliente, newDateInicioDeslocamento, contextoNovaTarefa);
                if (TarefaSalva != null)
                {
                    ServicoDeEquipamento.Instancia.MovimenteEquipamento(MovimentacaoEquipamento.AdicionarTarefa, EquipamentoFull.Equipamento, TarefaSalva.Reload());
                    // When the user chooses to see details, the saved task is reloaded and its
                    // screen opened.
                    var acao = await UtilDisplayAlert.DisplayAlertCustom("Tarefa salva com sucesso", "Ver detalhes", "Sair");
                    if (acao)
                        await VelneviaNavegacao.PushNavegacao<TarefaShowViewModel, TarefaShowView>(true, TarefaSalva.Reload());
                    // Not awaited; the string passed in labels where the sync was started from.
                    UtilSync.SincronizeAsync("NovaTarefaByEquipamento");
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }


        }

        private async void HistoricoTarefaByEquipamento()
        {
            await VelneviaNavegacao.PushNavegacao<TarefaHistoricoViewModel, TarefaHistoricoView>(true, EquipamentoFull.Equipamento);
        }
        #endregion

        /// <summary>
        /// These two commands are built again on every read.
        /// </summary>
        public Command addTarefa => new Command(NovaTarefaByEquipamento);
        public Command mostraHistorico => new Command(HistoricoTarefaByEquipamento);



    }
}
