/*
 * Backs a contact row in a list. It holds the contact object, its name, the last-message preview
 * and date, an unread count and an online flag. It also holds a set of task-summary texts, each
 * with its own visibility flag. Setting DataUltimaMensagem also fills the display text
 * DataMensagem. CarregueFotoDoUsuario loads the avatar when Contato is a Usuario with a photo URL.
 * It reuses an existing local thumbnail, or downloads, resizes and stores the photo in the
 * background, and then MostraFoto swaps the placeholder for the image on the main thread.
 */
using QuaroTro.EnumForms;
using QuaroTro.Telas.ViewModels;
using QuaroTro.Util;
using CydaTro.Objetos;
using CydaTro.Servicos;
using CydaTro;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QuaroTro.Telas.Models
{
    public class CelulaContatoViewModel : BaseViewModel
    {
        /// <summary>
        /// Rows start with the online indicator hidden and the content line visible; every other
        /// flag stays false until set.
        /// </summary>
        public CelulaContatoViewModel()
        {
            ShowUsuarioOnline = false;
            showConteudo = true;
        }

        private DateTime _dataUltimaMensagem;
        public DateTime DataUltimaMensagem
        {
            get => _dataUltimaMensagem;

            set
            {
                // Reformats DataMensagem only on a real change. This setter raises no notification
                // for DataUltimaMensagem itself; only DataMensagem notifies, through its own
                // setter.
                if (_dataUltimaMensagem != value)
                {
                    _dataUltimaMensagem = value;
                    DataMensagem = UtilString.FormataData(value, false, true);
                }
            }
        }

        public EnumTipoContato TipoContato { get; set; }

        /// <summary>
        /// Held as object. CarregueFotoDoUsuario acts only on a Usuario instance and ignores any
        /// other type.
        /// </summary>
        public object Contato { get; set; }

        public int QuantidadeOrderBy { get; set; }

        /// <summary>
        /// MostraFoto clears this flag and sets MostraFotoPick, so the view moves from the icon
        /// placeholder to the loaded image.
        /// </summary>
        private bool _mostraFotoFA;
        public bool MostraFotoFA
        {
            get => _mostraFotoFA;
            set => SetProperty(ref _mostraFotoFA,  value);
        }

        private bool _mostraFotoPick;
        public bool MostraFotoPick
        {
            get => _mostraFotoPick;
            set => SetProperty(ref _mostraFotoPick,  value);
        }

        private string _iconeFrame;
        public string IconeFrame
        {
            get => _iconeFrame;
            set => SetProperty(ref _iconeFrame, value);
        }

        private ImageSource _imagem;
        public ImageSource Imagem
        {
            get => _imagem;
            set => SetProperty(ref _imagem, value);
        }

        private string _nomeContato;
        public string NomeContato
        {
            get => _nomeContato;
            set => SetProperty(ref _nomeContato, value);
        }

        private string _conteudo;
        public string Conteudo
        {
            get => _conteudo;
            set => SetProperty(ref _conteudo, value);
        }

        private string _dataMensagem;
        public string DataMensagem
        {
            get => _dataMensagem;
            set => SetProperty(ref _dataMensagem, value);
        }

        private bool _showQtdeMensagens;
        public bool ShowQtdeMensagens
        {
            get => _showQtdeMensagens;
            set => SetProperty(ref _showQtdeMensagens, value);
        }

        /// <summary>
        /// The count and ShowQtdeMensagens are independent, so setting a count does not make the
        /// badge visible.
        /// </summary>
        private int _QtdeMensagens;
        public int QtdeMensagens
        {
            get => _QtdeMensagens;
            set => SetProperty(ref _QtdeMensagens, value);
        }

        private bool _showUsuarioOnline;
        public bool ShowUsuarioOnline
        {
            get => _showUsuarioOnline;
            set => SetProperty(ref _showUsuarioOnline, value);
        }

        /// <summary>
        /// Each task-summary text below has its own show flag. Setting a text does not toggle its
        /// flag, so both must be set.
        /// </summary>
        private bool _showResumoTarefas;
        public bool showResumoTarefas
        {
            get => _showResumoTarefas;
            set => SetProperty(ref _showResumoTarefas, value); 
        }

        private bool _showConteudo;
        public bool showConteudo
        {
            get => _showConteudo;
            set => SetProperty(ref _showConteudo, value);
        }

        private bool _showNenhumaTask;
        public bool showNenhumaTask
        {
            get => _showNenhumaTask;
            set => SetProperty(ref _showNenhumaTask, value);
        }

        private string _txtQtdeTarefaAberto;
        public string txtQtdeTarefaAberto
        {
            get => _txtQtdeTarefaAberto;
            set => SetProperty(ref _txtQtdeTarefaAberto, value);
        }

        private bool _showQtdeAberta;
        public bool showQtdeAberta
        {
            get => _showQtdeAberta;
            set => SetProperty(ref _showQtdeAberta, value);
        }

        private string _txtQtdeCheckin;
        public string txtQtdeCheckin
        {
            get => _txtQtdeCheckin;
            set => SetProperty(ref _txtQtdeCheckin, value);
        }

        private bool _showCheckin;
        public bool showCheckin
        {
            get => _showCheckin;
            set => SetProperty(ref _showCheckin, value);
        }

        private string _txtQtdeDeslocamento;
        public string txtQtdeDeslocamento
        {
            get => _txtQtdeDeslocamento;
            set => SetProperty(ref _txtQtdeDeslocamento, value);
        }

        private bool _showDeslocamento;
        public bool showDeslocamento
        {
            get => _showDeslocamento;
            set => SetProperty(ref _showDeslocamento, value);
        }

        private bool _showPausas;
        public bool showPausas
        {
            get => _showPausas;
            set => SetProperty(ref _showPausas, value); 
        }

        private string _txtQtdePausas;
        public string txtQtdePausas
        {
            get => _txtQtdePausas;
            set => SetProperty(ref _txtQtdePausas, value);
        }

        private bool _showFimSemPend;
        public bool showFimSemPend
        {
            get => _showFimSemPend;
            set => SetProperty(ref _showFimSemPend, value);
        }

        private string _txtFimSemPend;
        public string txtFimSemPend
        {
            get => _txtFimSemPend;
            set => SetProperty(ref _txtFimSemPend, value);
        }

        private bool _showFimComPend;
        public bool showFimComPend
        {
            get => _showFimComPend;
            set => SetProperty(ref _showFimComPend, value);
        }

        private string _txtFimComPend;
        public string txtFimComPend {
            get => _txtFimComPend;
            set => SetProperty(ref _txtFimComPend, value);
        }

        /// <summary>
        /// Does nothing when Contato is not a Usuario or its UrlFoto is blank, and then leaves the
        /// placeholder flags as they are.
        /// </summary>
        public void CarregueFotoDoUsuario()
        {
            var Obj = Contato;
            var usuario = Obj as Usuario;

            if (usuario != null)
            {
                if (!string.IsNullOrWhiteSpace(usuario.UrlFoto))
                {
                    // A stored thumbnail path counts only if the file still exists on disk;
                    // otherwise the photo is downloaded again.
                    if (!string.IsNullOrWhiteSpace(usuario.PathThumbFoto) && new FileInfo(usuario.PathThumbFoto).Exists)
                    {
                        // Runs on the main thread because MostraFoto changes bound properties.
                        Device.BeginInvokeOnMainThread(() => MostraFoto(usuario));
                    }
                    else
                    {
                        // StartNew with an async lambda returns an outer task that is not awaited
                        // here. The method therefore returns at once while the download continues
                        // in the background.
                        Task.Factory.StartNew( async () =>
                        {
                            try
                            {
                                var Retorno = await UtilAwsS3.Download(usuario.UrlFoto);

                                // Only an Ok download result goes on. A null result or any other
                                // status ends silently with the placeholder still shown.
                                if (Retorno != null && Retorno.Retorno == Enumeradores.RetornoDownload.Ok)
                                {
                                    // Resizes the downloaded file with TamanhoMaxKb 250 and uses
                                    // the returned path as the thumbnail.
                                    var CaminhoArqExterno = await ImagemForms.Instancia.Redimensione(Retorno.Arquivo, TamanhoMaxKb: 250);

                                    // The path must be on the Usuario before MostraFoto reads it.
                                    // It is then saved through ServicoDeUsuario, so a later call
                                    // can pass the file-exists check and skip the download.
                                    usuario.PathThumbFoto = CaminhoArqExterno;
                                    Device.BeginInvokeOnMainThread(() => MostraFoto(usuario));
                                    ServicoDeUsuario.ObtenhaServico().AtualizePathDownloadFotoPerfil(CaminhoArqExterno, usuario.Codigo);
                                }
                            }
                            catch(Exception exec)
                            {
                                // Failures in downloading, resizing or saving end here instead of
                                // escaping the background task.
                                UtilExcessao.TrateExcessao(exec);
                            }
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Hides the icon placeholder, loads the image from the thumbnail file, and then shows the
        /// image view.
        /// </summary>
        private void MostraFoto(Usuario usuario)
        {
            MostraFotoFA = false;
            Imagem = ImageSource.FromFile(usuario.PathThumbFoto);
            MostraFotoPick = true;
        }
    }
}
