/*
 * Bindable date, task description and executor name for one task history entry. Historico keeps
 * the source object without change notification.
 */
using QuaroTro.Telas.ViewModels;
using CydaTro.Objetos;

namespace QuaroTro.Telas.Models
{
    public class CelulaTarefaHistoricoViewModel : BaseViewModel
    {
        public HistoricoTarefa Historico { get; set; }

        private string _Data;
        public string Data
        {
            get { return _Data; }
            set { this.SetProperty(ref _Data, value); }
        }

        private string _DescricaoTarefa;
        public string DescricaoTarefa
        {
            get { return _DescricaoTarefa; }
            set { this.SetProperty(ref _DescricaoTarefa, value); }
        }

        private string _NomeExecutor;
        public string NomeExecutor
        {
            get { return _NomeExecutor; }
            set { this.SetProperty(ref _NomeExecutor, value); }
        }



    }
}
