/*
 * Holds one selectable answer of a questionnaire, with its description and a square or
 * checked-square icon. The constructor and Check both keep txtIcon in step with isCheck, which has
 * no change notification of its own.
 */
using QuaroTro.Telas.ViewModels;
using CydaTro.Objetos;
using QuaroTro.Recursos;

namespace QuaroTro.Telas.Models
{
    public class CelulaItemQuestionarioViewModel : BaseViewModel
    {
        public CelulaItemQuestionarioViewModel()
        {

        }

        public CelulaItemQuestionarioViewModel(ItemResposta item, bool Check)
        {
            // item is dereferenced on the next line, so a null item throws here.
            Item = item;
            Descricao = item.Descricao;
            isCheck = Check;
            txtIcon = isCheck ? FontAwesome.FACheckSquare : FontAwesome.FASquare;
        }

        private string _txtIcon;
        public string txtIcon
        {
            get { return _txtIcon; }
            set { SetProperty(ref _txtIcon, value); }
        }

        private string _Descricao;
        public string Descricao
        {
            get { return _Descricao; }
            set { SetProperty(ref _Descricao, value); }
        }

        public bool isCheck { get; set; }

        public ItemResposta Item { get; set; }

        public void Check()
        {

            // Toggling and redrawing happen together. Setting isCheck directly leaves the icon
            // stale.
            this.isCheck = !isCheck;
            txtIcon = isCheck ? FontAwesome.FACheckSquare : FontAwesome.FASquare;
        }
    }
}
