/*
 * Bindable tag with a description and an edit flag, plus an untyped payload. HabilitaEdicao reads
 * and writes the _ehProprietario field.
 */
using QuaroTro.Telas.ViewModels;
using System;

namespace QuaroTro.Telas.Models
{
    public class TagGenerica : BaseViewModel
    {
        public Object ObjetoGenerico { get; set; }

        private string _descricao;
        public string Descricao
        {
            get { return _descricao; }
            set { this.SetProperty(ref _descricao, value); }
        }

        private bool _ehProprietario;
        public bool HabilitaEdicao
        {
            get { return _ehProprietario; }
            set { this.SetProperty(ref _ehProprietario, value); }
        }
    }
}
