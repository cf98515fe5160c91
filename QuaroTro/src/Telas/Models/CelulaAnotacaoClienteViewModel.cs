/*
 * Carries a client annotation object for a list cell, with three bindable strings for its date,
 * creator name and description. Nothing in this class copies values from Anotacao into those
 * strings, so each must be set separately.
 */
using QuaroTro.Telas.ViewModels;
using CydaTro.Objetos;

namespace QuaroTro.Telas.Models
{
    public class CelulaAnotacaoClienteViewModel : BaseViewModel
    {
        public AnotacaoCliente Anotacao { get; set; }

        private string _Data;
        public string Data
        {
            get => _Data;
            set => SetProperty(ref _Data, value);
        }

        private string _NomeCriador;
        public string NomeCriador
        {
            get => _NomeCriador;
            set => SetProperty(ref _NomeCriador, value);
        }

        private string _DescricaoAnotacao;
        public string DescricaoAnotacao
        {
            get => _DescricaoAnotacao;
            set => SetProperty(ref _DescricaoAnotacao, value);
        }
    }
}
