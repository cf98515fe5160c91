/*
 * Turns a ProdutoOrcamento into a summary row with a formatted date, time, title, total and stage
 * name. The caller decides whether the row also shows a date header. The source object stays in
 * Orcamento.
 */
using QuaroTro.Telas.ViewModels;
using CydaTro.Objetos.Produtos;
using CydaTro.Objetos;
using QuaroTro.Util;

namespace QuaroTro.Telas.Models
{
    public class CelulaResumoOrcamentoViewModel : BaseViewModel
    {
        private bool _MostraDataSeparadora;
        public bool MostraDataSeparadora
        {
            get { return _MostraDataSeparadora; }
            set { SetProperty(ref _MostraDataSeparadora, value); }
        }

        private string _Data;
        public string Data
        {
            get { return _Data; }
            set { SetProperty(ref _Data, value); }
        }

        private string _Titulo;
        public string Titulo
        {
            get { return _Titulo; }
            set { SetProperty(ref _Titulo, value); }
        }

        private string _Hora;
        public string Hora
        {
            get { return _Hora; }
            set { SetProperty(ref _Hora, value); }
        }


        private string _ValorTotal;
        public string ValorTotal
        {
            get { return _ValorTotal; }
            set { SetProperty(ref _ValorTotal, value); }
        }

        private string _Etapa;

        public string Etapa
        {
            get { return _Etapa; }
            set { SetProperty(ref _Etapa, value); }
        }

        public ProdutoOrcamento Orcamento { get; set; }

        /// <summary>
        /// P must be non-null, because its members are read in the initializer. AddSeparador only
        /// sets header visibility.
        /// </summary>
        public static CelulaResumoOrcamentoViewModel Crie(ProdutoOrcamento P, bool AddSeparador)
        {
            return new CelulaResumoOrcamentoViewModel()
            {
                MostraDataSeparadora = AddSeparador,
                Data = P.Data.FormataData(false, true),
                Hora = P.Data.ToString("HH:mm") + "h",
                Titulo = P.Titulo,
                ValorTotal = P.ValorTotalFormatado,
                Etapa = P.DescricaoEtapa,
                Orcamento = P
            };
        }
    }
}
