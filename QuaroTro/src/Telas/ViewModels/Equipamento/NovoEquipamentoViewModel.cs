/*
 * Runs the screen that creates a new equipment record or edits an existing one, chosen by whether
 * the constructor receives a record. The constructor fills the bindable fields (photo, name, link,
 * category, identifier, description, warranty dates), and the page's commands change them through
 * the Set and Mostra helpers, which keep each label, colour and backing value in step.
 * PosConstrutor must run after Navegacao is assigned, because it attaches the save button and the
 * back confirmation to it. Saving validates the fields and skips writing when an edited record is
 * unchanged. Otherwise it builds a fresh record from the fields, hands it to the equipment
 * service, triggers a reload, navigates back and passes the record to onEquipamento.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Util;
using CydaTro.Objetos;
using CydaTro.Objetos.Equipamentos;
using CydaTro.Servicos;
using static Enumeradores;
using Rg.Plugins.Popup.Contracts;
using Xamarin.Forms;
using QuaroTro.Recursos;
using CydaTro;

namespace QuaroTro.Telas.ViewModels.Equipamento
{
    public class NovoEquipamentoViewModel : BaseViewModel, INavegacaoView
    {
        #region Public Properties

        private bool _showAddFoto;
        private bool _showFoto;
        private ImageSource _imgSource;
        private string _txtNome;
        private string _txtTituloPagina;
        private string _txtSelVinculo;
        private Color _corTxtSelVinculo;
        private string _txtSelCategoria;
        private Color _corTxtSelCategoria;
        private string _txtIdentificador;
        private string _txtDescricao;
        private DateTime? _dataInicioGarantia;
        private DateTime? _dataFimGarantia;
        private bool _salvandoEquipamento;
        /// <summary>
        /// Called only after a real save, with the record built from the fields; an unchanged edit
        /// returns before this runs.
        /// </summary>
        public Action<CydaTro.Objetos.Equipamentos.Equipamento> onEquipamento { get; set; }

        /// <summary>
        /// Each command property is expression-bodied, so every read creates a new Command instance
        /// around the same handler.
        /// </summary>
        public Command addFoto => new Command(AdicioneFoto);
        public Command delFoto => new Command(DeleteFoto);
        public Command Scan => new Command(Scaneie);
        public Command DeleteDataInicioGarantiaCommand => new Command(DeleteDataInicioGarantia);
        public Command DeleteDataFimGarantiaCommand => new Command(DeleteDataFimGarantia);
        /// <summary>
        /// The photo currently shown, or null when there is none; it is assigned only inside
        /// MostraFoto, which also updates the visibility flags and image source.
        /// </summary>
        private AppImagem ImagemEscolhida { get; set; }
        /// <summary>
        /// When true, the link can't be changed through AdicioneVinculo and the success message
        /// mentions the task.
        /// </summary>
        private Boolean FluxoTarefa { get; set; }

        /// <summary>
        /// Both colours are read from the application resources on each access; the placeholder
        /// colour marks an unset link or category.
        /// </summary>
        private Color CorTxtPlaceHolder => (Color) Application.Current.Resources["CorPadraoEntryPlaceHolder"];
        private Color CorTxtDefault => (Color) Application.Current.Resources["CorPadraoEntryTxt"];

        public bool showAddFoto
        {
            get => _showAddFoto;
            set => SetProperty(ref _showAddFoto, value);
        }

        public bool showFoto
        {
            get => _showFoto;
            set => SetProperty(ref _showFoto, value);
        }

        public ImageSource imgSource
        {
            get => _imgSource;
            set => SetProperty(ref _imgSource, value);
        }

        public NavegacaoViewModel Navegacao { get; set; }

        public string txtNome
        {
            get => _txtNome;
            set => SetProperty(ref _txtNome, value);
        }

        public string txtTituloPagina
        {
            get => _txtTituloPagina;
            set => SetProperty(ref _txtTituloPagina, value);
        }

        public Command addVinculo => new Command(AdicioneVinculo);

        public string txtSelVinculo
        {
            get => _txtSelVinculo;
            set => SetProperty(ref _txtSelVinculo, value);
        }

        public Color corTxtSelVinculo
        {
            get => _corTxtSelVinculo;
            set => SetProperty(ref _corTxtSelVinculo, value);
        }

        /// <summary>
        /// Null means no link is chosen, and EquipamentoOk refuses to save in that state;
        /// ChaveVinculo holds the linked client or user code, and is 0 for stock and for no link.
        /// </summary>
        public VinculoEquipamento? Vinculo { get; set; }
        public long ChaveVinculo { get; set; }

        /// <summary>
        /// Null in create mode; in edit mode it is the baseline that AlterouEquipamento and
        /// AlterouImagem compare the fields against.
        /// </summary>
        private CydaTro.Objetos.Equipamentos.Equipamento EquipamentoEdit { get; set; }
        private long CodigoTarefa { get; set; }

        public Command addCategoria => new Command(AdicioneCategoria);

        public string txtSelCategoria
        {
            get => _txtSelCategoria;
            set => SetProperty(ref _txtSelCategoria, value);
        }

        public Color corTxtSelCategoria
        {
            get => _corTxtSelCategoria;
            set => SetProperty(ref _corTxtSelCategoria, value);
        }

        public EquipamentoCategoria Categoria { get; set; }

        public string txtIdentificador
        {
            get => _txtIdentificador;
            set => SetProperty(ref _txtIdentificador, value);
        }

        public string txtDescricao
        {
            get => _txtDescricao;
            set => SetProperty(ref _txtDescricao, value);
        }

        public DateTime? DataInicioGarantia
        {
            get => _dataInicioGarantia;
            set => SetProperty(ref _dataInicioGarantia, value);
        }

        public DateTime? DataFimGarantia
        {
            get => _dataFimGarantia;
            set => SetProperty(ref _dataFimGarantia, value);
        }

        #endregion

        #region Construtor

        public NovoEquipamentoViewModel(CydaTro.Objetos.Equipamentos.Equipamento equipamentoEdit, Boolean fluxoTarefa = false)
        {
            FluxoTarefa = fluxoTarefa;
            EquipamentoEdit = equipamentoEdit;
            SetDefaults();
        }

        /// <summary>
        /// Dates are cleared before choosing the mode. Any exception is shown on screen instead of
        /// escaping the constructor, so a failed load leaves a partly filled form.
        /// </summary>
        private void SetDefaults()
        {

            try
            {
                this.DataInicioGarantia = null;
                this.DataFimGarantia = null;
                if (EquipamentoEdit == null)
                    SetNovo();
                else
                    setEdit();
            }
            catch (Exception e)
            {
                e.MostreExTela();
            }
        }

        /// <summary>
        /// Leaves the photo empty and both pickers showing the "Selecione" placeholder.
        /// </summary>
        private void SetNovo()
        {
            txtTituloPagina = "Novo equipamento";
            MostraFoto();
            SetVinculo();
            SetCategoria();
        }

        /// <summary>
        /// MostraFoto is first reset to empty. The stored photo is restored only if its full-size
        /// path is non-empty and the file exists on disk; the thumbnail path is taken from the
        /// record as is.
        /// </summary>
        private void setEdit()
        {
            if (EquipamentoEdit != null)
            {
                txtTituloPagina = "Editar equipamento";
                MostraFoto();
                var fotoFull = string.IsNullOrEmpty(EquipamentoEdit?.PathFotoTamanhoMax) ? null : new System.IO.FileInfo(EquipamentoEdit.PathFotoTamanhoMax);
                if (fotoFull != null && fotoFull.Exists)
                {
                    var img = new AppImagem
                    {
                        CaminhoFull = fotoFull.FullName,
                        CaminhoThumb = EquipamentoEdit.PathFotoThumbLista
                    };
                    MostraFoto(img);
                }

                txtNome = EquipamentoEdit.Nome;
                SetVinculo(EquipamentoEdit.Vinculo, EquipamentoEdit.CodigoEntidadeVinculado);
                // A category code of 0 or less means none, so the lookup is skipped and
                // SetCategoria shows the placeholder.
                EquipamentoCategoria cat = EquipamentoEdit.CodigoCategoria > 0
                    ? ServicoDeEquipamento.Instancia.GetCategoria(EquipamentoEdit.CodigoCategoria)
                    : null;
                SetCategoria(cat);
                txtIdentificador = EquipamentoEdit.Identificador;
                txtDescricao = EquipamentoEdit.Descricao;
                SetGarantia();
            }
        }

        /// <summary>
        /// Reads EquipamentoEdit directly, so it needs the edit record to be set; within this class
        /// it is called only from setEdit.
        /// </summary>
        public void SetGarantia()
        {
            DataInicioGarantia = EquipamentoEdit.GarantiaInicio;
            DataFimGarantia = EquipamentoEdit.GarantiaFim;
        }

        public void DeleteDataInicioGarantia()
        {
            DataInicioGarantia = null;
        }

        public void DeleteDataFimGarantia()
        {
            DataFimGarantia = null;
        }

        /// <summary>
        /// The save command's can-execute check reads _salvandoEquipamento. The back action always
        /// asks for confirmation, whether or not anything was changed, and navigates back only on
        /// "Sim".
        /// </summary>
        public void PosConstrutor()
        {
            Navegacao.TextoSegundoBotao = "Salvar";
            Navegacao.SegundoBotao = new Command(SalveEquipamento, _ => !_salvandoEquipamento);

            Navegacao.AcaoVoltar = async b => { 
                if(await UtilDisplayAlert.DisplayAlertYesNo("Alguns dados não foram salvos e serão perdidos. Tem certeza que gostaria de sair?", "Velnevia", "Sim", "Não"))
                    VelneviaNavegacao.Voltar(true);
            };
        }
        #endregion

        #region Eventos

        /// <summary>
        /// Reload notifications are ignored by this screen.
        /// </summary>
        public void Reload(Reload r, object o)
        {}

        /// <summary>
        /// The scanned text is URL-decoded before use, so "AB%2012" becomes "AB 12" and a "+" also
        /// becomes a space; an empty or null scan leaves the identifier untouched.
        /// </summary>
        private async void Scaneie()
        {
            var codigo = await UtilEquipamento.Intancia.ScanEquipamento();
            if (!string.IsNullOrEmpty(codigo))
            {
                txtIdentificador = WebUtility.UrlDecode(codigo);
            }
        }

        /// <summary>
        /// The flag is raised before the progress indicator opens and is lowered in finally, so
        /// every path clears it: validation failure, unchanged edit, success or exception.
        /// </summary>
        private async void SalveEquipamento(Object obj)
        {
            _salvandoEquipamento = true;
            await UtilProgressao.InvokeShowAsync(
                async () =>
                {
                    try
                    {
                        UtilTrace.Instancia.TraceAcao("Equipamento/Novo equipamento");

                        // EquipamentoOk has already shown its own message when it returns false.
                        if (!(await EquipamentoOk())) return;

                        // Nothing is written for an unchanged edit, yet the user still sees the
                        // success message and leaves the screen.
                        if (!AlterouEquipamento())
                        {
                            await UtilDisplayAlert.DisplayAlertOk("Equipamento salvo com sucesso", false);
                            VelneviaNavegacao.Voltar(true);
                            return;
                        }

                        // Codigo and CodigoApp are copied from the edited record, and are 0 for a
                        // new one. UrlImagem is blanked when the photo differs from the stored one
                        // and carried over otherwise. Vinculo.Value can't throw here because
                        // EquipamentoOk returned false for a null link.
                        CydaTro.Objetos.Equipamentos.Equipamento equipamentoSave = new CydaTro.Objetos.Equipamentos.Equipamento
                        {
                            CodigoApp = EquipamentoEdit?.CodigoApp ?? 0,
                            Codigo = EquipamentoEdit?.Codigo ?? 0,
                            UrlImagem = AlterouImagem() ? "" : $"{EquipamentoEdit?.UrlImagem ?? ""}",
                            Nome = txtNome,
                            Identificador =  txtIdentificador,
                            DataDeValidade = DateTime.MinValue,
                            Ativo = true,
                            Descricao = txtDescricao,
                            CodigoCategoria = Categoria?.Codigo ?? 0,
                            CodigoEquipamentoAssociado = 0,
                            CodigoEntidadeVinculado = ChaveVinculo,
                            Vinculo = Vinculo.Value,
                            PathFotoTamanhoMax = ImagemEscolhida?.CaminhoFull ?? "",
                            PathFotoThumbLista = ImagemEscolhida?.CaminhoThumb ?? "",
                            PathFotoThumbDetalhes = "",
                            CodigoCriador = UtilAmbiente.UserLogado.Codigo,
                            GarantiaInicio = DataInicioGarantia,
                            GarantiaFim = DataFimGarantia,
                            Sync = false
                        };

                        // The call is not awaited; the method name says the save runs in the
                        // background.
                        ServicoDeEquipamento.Instancia.SalveEquipamentoFromAppSegundoPlano(equipamentoSave);

                        // The equipment reload is requested before navigating back.
                        VelneviaNavegacao.Reload(Enumeradores.Reload.Equipamento);

                        if (FluxoTarefa)
                            await UtilDisplayAlert.DisplayAlertOk("O equipamento foi salvo e vinculado a tarefa", false);
                        else
                            await UtilDisplayAlert.DisplayAlertOk("Equipamento salvo com sucesso", false);

                        VelneviaNavegacao.Voltar(true);

                        // The callback runs after the screen has been popped.
                        this.onEquipamento?.Invoke(equipamentoSave);
                    }
                    catch (Exception e)
                    {
                        e.MostreExTela();
                    }
                    finally
                    {
                        _salvandoEquipamento = false;
                    }
                });
        }

        /// <summary>
        /// Compares the stored full-size path with the chosen one, counting no photo as "". For
        /// example, stored "a.jpg" with nothing chosen gives true. A new record always counts as
        /// changed.
        /// </summary>
        private bool AlterouImagem()
        {
            if (EquipamentoEdit != null)
                return EquipamentoEdit.PathFotoTamanhoMax != (ImagemEscolhida?.CaminhoFull ?? "");
            return true;
        }

        /// <summary>
        /// The name is compared case-insensitively with invariant culture, so changing "Bomba" to
        /// "BOMBA" is not a change. Identifier and description are compared ordinally and
        /// case-sensitively, where null versus "" counts as a change. A new record always returns
        /// true.
        /// </summary>
        private bool AlterouEquipamento()
        {
            if (EquipamentoEdit != null)
            {
                if (!string.Equals(EquipamentoEdit.Nome, txtNome, StringComparison.InvariantCultureIgnoreCase))
                    return true;

                if (AlterouImagem())
                    return true;

                if (EquipamentoEdit.Vinculo != Vinculo || EquipamentoEdit.CodigoEntidadeVinculado != ChaveVinculo)
                    return true;

                if (EquipamentoEdit.CodigoCategoria != (Categoria?.Codigo ?? 0))
                    return true;

                if (!string.Equals(txtIdentificador, EquipamentoEdit.Identificador))
                    return true;

                if (!string.Equals(txtDescricao, EquipamentoEdit.Descricao))
                    return true;

                if (DataInicioGarantia != EquipamentoEdit.GarantiaInicio)
                    return true;

                if (DataFimGarantia != EquipamentoEdit.GarantiaFim)
                    return true;

                return false;
            }
            return true;
        }

        public async void AdicioneCategoria()
        {
            // With a category already set, the user is first asked to choose again or clear; a
            // true answer opens the search and false clears it.
            bool temEBotaoTroca = Categoria!=null;
            bool processaSelecao = (temEBotaoTroca) ? await UtilDisplayAlert.DisplayAlertCustom("O que você deseja?", "Escolher", "Limpar") : true;

            if (processaSelecao)
            {
                EquipamentoCategoria categoria = await PesquisaItem.Instancia.PesquiseCategoriaEquipamento();

                // A cancelled search returns null and keeps the current category.
                if (categoria != null)
                {
                    SetCategoria(categoria);
                }
            }
            else
            {
                SetCategoria(null);
            }
        }

        /// <summary>
        /// Categoria is assigned last, after the label and colour, whatever the argument is.
        /// </summary>
        private void SetCategoria(EquipamentoCategoria categoria = null)
        {
            if (categoria == null)
            {
                corTxtSelCategoria = this.CorTxtPlaceHolder;
                txtSelCategoria = "Selecione";
            }
            else
            {
                corTxtSelCategoria = this.CorTxtDefault;
                txtSelCategoria = categoria.Descricao.FormataNome();
            }
            Categoria = categoria;
        }

        /// <summary>
        /// Users whose type is 2 or higher get the extra "Colaborador" option in the link popup.
        /// </summary>
        private Boolean VerificaPermissaoVincularColaborador()
        {
            return UtilAmbiente.UserLogado.TipoUsuario >= 2;
        }

        /// <summary>
        /// Does nothing in the task flow. The popup item index, not its position, picks the branch:
        /// 0 searches a client, 1 links to stock with key 0, 3 searches another user, and 2 links
        /// the logged-in user.
        /// </summary>
        public async void AdicioneVinculo()
        {
            if (FluxoTarefa)
                return;

            bool temEBotaoTroca = this.Vinculo != null;
            List<ItemPopup> itensPopup = new List<ItemPopup>();

            bool processaSelecao =
                (temEBotaoTroca) ? await UtilDisplayAlert.DisplayAlertCustom("O que você deseja?", "Escolher", "Limpar") : true;

            Boolean isColabOuAdmin = VerificaPermissaoVincularColaborador();

            if (processaSelecao)
            {
                if (isColabOuAdmin)
                {
                    itensPopup = new List<ItemPopup>
                    {
                        new ItemPopup(0, FontAwesome.FAHandshakeO, "Cliente"),
                        new ItemPopup(1, FontAwesome.FABook, "Estoque"),
                        new ItemPopup(3, FontAwesome.FAUser, "Colaborador"),
                        new ItemPopup(2, FontAwesome.FAAdjust, "Meus equipamentos")
                    };
                }
                else
                {
                    itensPopup = new List<ItemPopup>
                    {
                        new ItemPopup(0, FontAwesome.FAHandshakeO, "Cliente"),
                        new ItemPopup(1, FontAwesome.FABook, "Estoque"),
                        new ItemPopup(2, FontAwesome.FAAdjust, "Meus equipamentos")
                    };
                }

                ItemPopup item = null;
                item = await UtilPopup.ShowAsync(itensPopup, "Vincular a");
                // Dismissing the popup leaves the current link unchanged.
                if (item == null)
                    return;
                switch (item.Index)
                {
                    case 0:
                        Cliente cliente = await PesquisaItem.Instancia.PesquiseCliente(
                            false, null);
                        // A cancelled client search returns here and keeps the previous link.
                        if (cliente == null) return;
                        SetVinculo(VinculoEquipamento.Cliente, cliente.CodigoAbsoluto);
                        break;
                    case 1:
                        SetVinculo(VinculoEquipamento.Base, 0);
                        break;
                    case 3:
                        // A cancelled user search also keeps the previous link; a picked user is
                        // stored by its code.
                        Usuario user = await PesquisaItem.Instancia.PesquiseUsuarios(false, true, null);
                        if (user == null) return;
                        SetVinculo(VinculoEquipamento.Colaborador, user.Codigo);
                        break;
                    case 2:
                        SetVinculo(VinculoEquipamento.Colaborador, UtilAmbiente.UserLogado.Codigo);
                        break;
                }
            }
            else
            {
                // Clearing resets the link to null and its key to the default 0.
                VinculoEquipamento? vinc = null;
                SetVinculo(vinc);
            }
        }

        /// <summary>
        /// For client and other-user links, the label is the name looked up by key, falling back to
        /// "Cliente" or "Colaborador" when the lookup finds nothing. Vinculo and ChaveVinculo are
        /// assigned after the label in every case.
        /// </summary>
        private void SetVinculo(VinculoEquipamento? vinculo = null, long chavevinculo = 0)
        {
            if (vinculo == null)
            {
                corTxtSelVinculo = this.CorTxtPlaceHolder;
                txtSelVinculo = "Selecione";
            }
            else
            {
                corTxtSelVinculo = this.CorTxtDefault;
                if (vinculo != null)
                {
                    switch (vinculo)
                    {
                        case VinculoEquipamento.Base:
                            txtSelVinculo = "Estoque";
                            break;
                        case VinculoEquipamento.Colaborador:
                            txtSelVinculo = "Meus equipamentos";
                            break;
                        case VinculoEquipamento.Cliente:
                            var cliente = ServicoDeCliente.ObtenhaServico().ObtenhaCliente(chavevinculo);

                            txtSelVinculo = cliente == null ? "Cliente" : cliente.Nome.FormataNome();
                            break;
                        case VinculoEquipamento.OutroColaborador:
                            var user = ServicoDeUsuario.ObtenhaServico().ObtenhaUsuario(chavevinculo);

                            txtSelVinculo = user == null ? "Colaborador" : user.Nome.FormataNome();
                            break;
                    }
                }
            }

            this.Vinculo = vinculo;
            this.ChaveVinculo = chavevinculo;
        }

        /// <summary>
        /// Only the first picked image is used; a null or empty result keeps the current photo.
        /// </summary>
        private async void AdicioneFoto()
        {
            List<AppImagem> imagens =
                await UtilPick.Instancia.PickImagem(true, true, true, "Escolha uma opção", true);

            if (imagens != null && imagens.Any())
            {
                MostraFoto(imagens.FirstOrDefault());
            }
        }

        private async void DeleteFoto()
        {
            if (await UtilDisplayAlert.DisplayAlertYesNo("Deseja remover esta foto?", "Velnevia", "Sim", "Não"))
            {
                // The chosen file is deleted from disk unless it is the stored photo of the item being
                // edited: that file stays, so leaving without saving keeps the item's photo.
                var fotoImagemEscolhida = ImagemEscolhida == null ? null : new System.IO.FileInfo(ImagemEscolhida.CaminhoFull);
                if (fotoImagemEscolhida != null && fotoImagemEscolhida.Exists && AlterouImagem())
                {
                    fotoImagemEscolhida.Delete();
                }
                // The preview is cleared even when the file was already missing or had to be kept.
                MostraFoto();
            }
        }

        #endregion
        #region Metodos

        /// <summary>
        /// The only place that switches between the add-photo button and the preview. Null shows
        /// the button; otherwise the preview loads the thumbnail path, while the full path is what
        /// gets saved and compared.
        /// </summary>
        private void MostraFoto(AppImagem imagem = null)
        {
            showAddFoto = imagem == null;
            showFoto = !showAddFoto;
            imgSource = imagem == null ? null : ImageSource.FromFile(imagem.CaminhoThumb);
            ImagemEscolhida = imagem;
        }

        /// <summary>
        /// Checks run in order, and the first failing check shows its message and returns false. A
        /// start date alone is allowed, an end date without a start is rejected, and equal start
        /// and end dates pass.
        /// </summary>
        private async Task<Boolean> EquipamentoOk()
        {
            if (string.IsNullOrEmpty(txtNome))
            {
                await UtilDisplayAlert.DisplayAlertOk("Informe o nome do equipamento", false);
                return false;
            }
            
            if (Vinculo == null)
            {
                await UtilDisplayAlert.DisplayAlertOk("Informe o vínculo do equipamento", false);
                return false;
            }

            if (DataFimGarantia != null && DataInicioGarantia == null)
            {
                await UtilDisplayAlert.DisplayAlertOk("Informe uma data inicio para a garantia do equipamento", false);
                return false;
            }

            if (DataInicioGarantia != null && DataFimGarantia != null && DataInicioGarantia > DataFimGarantia)
            {
                await UtilDisplayAlert.DisplayAlertOk("A data inicio da garantia deve ser antes da data fim", false);
                return false;
            }

            // An empty identifier is no identifier, so it clashes with no other item.
            var exist = string.IsNullOrEmpty(txtIdentificador) ? null : ServicoDeEquipamento.Instancia.GetEquipamentoByIdentificador(Identificador: txtIdentificador);
            // A matching identifier blocks a new record. For an edit it blocks only when the
            // identifier differs from the stored one, so keeping the record's own identifier
            // passes.
            if (exist != null)
                if (EquipamentoEdit == null || (EquipamentoEdit != null && EquipamentoEdit.Identificador != txtIdentificador))
                {
                    await UtilDisplayAlert.DisplayAlertOk("Já existe um equipamento com este nome e identificador", false);
                    return false;
                }
            
            return true;
        }

        #endregion
    }
}
