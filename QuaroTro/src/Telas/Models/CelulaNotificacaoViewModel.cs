/*
 * Bindable fields for one notification row: time, title, description, an indicator flag, and a
 * date header whose text and visibility the caller sets separately. Notificacao keeps the source
 * object, without change notification.
 */
using QuaroTro.Telas.ViewModels;
using CydaTro.Objetos;

namespace QuaroTro.Telas.Models
{
    public class CelulaNotificacaoViewModel : BaseViewModel
    {
        public NotificacaoMobile Notificacao { get; set; }

        private string _DataSeparadora;
        public string DataSeparadora
        {
            get { return _DataSeparadora; }
            set { SetProperty(ref _DataSeparadora, value); }
        }

        /// <summary>
        /// This flag is set separately from DataSeparadora, so header text can exist while hidden.
        /// </summary>
        private bool _ShowDataSeparadora;
        public bool ShowDataSeparadora
        {
            get { return _ShowDataSeparadora; }
            set { SetProperty(ref _ShowDataSeparadora, value); }
        }

        private string _Hora;
        public string Hora
        {
            get { return _Hora; }
            set { SetProperty(ref _Hora, value); }
        }

        private string _Titulo;
        public string Titulo
        {
            get { return _Titulo; }
            set { SetProperty(ref _Titulo, value); }
        }

        private string _Descricao;
        public string Descricao
        {
            get { return _Descricao; }
            set { SetProperty(ref _Descricao, value); }
        }


        private bool _ShowIndicador;
        public bool ShowIndicador
        {
            get { return _ShowIndicador; }
            set { this.SetProperty(ref _ShowIndicador, value); }
        }




    }
}
