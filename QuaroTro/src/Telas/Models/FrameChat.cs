/*
 * One chat list entry: either a date divider, flagged by EhDivisoria and labelled by
 * DataDivisoria, or a message with sender, text, time, optional status and an own-message flag.
 * The two message codes and EhDivisoria are plain properties without change notification.
 */
using QuaroTro.EnumForms;
using QuaroTro.Telas.ViewModels;

namespace QuaroTro.Telas.Models
{
    public class FrameChat : BaseViewModel
    {
        public long CodigoAbsMensagem { get; set; }
        public long CodigoInternoMensagem { get; set; }

        public bool EhDivisoria { get; set; }
        public string DataDivisoria
        {
            get { return dataDivisoria; }
            set { SetProperty(ref dataDivisoria, value); }
        }

        public string NomeContato
        {
            get { return nomeContato; }
            set { SetProperty(ref nomeContato, value); }
        }

        public string Mensagem
        {
            get { return mensagem; }
            set { SetProperty(ref mensagem, value); }
        }

        public string Hora
        {
            get { return hora; }
            set { SetProperty(ref hora, value); }
        }

        /// <summary>
        /// Nullable, so an entry may carry no status.
        /// </summary>
        public StatusMensagem? Status
        {
            get { return status; }
            set { SetProperty(ref status, value); }
        }

        public bool EhMensagemUsuario
        {
            get { return _ehMensagemUsuario; }
            set { SetProperty(ref _ehMensagemUsuario, value); }
        }

        private string dataDivisoria;
        private string nomeContato;
        private string mensagem;
        private string hora;
        private StatusMensagem? status;
        private bool _ehMensagemUsuario;
    }
}
