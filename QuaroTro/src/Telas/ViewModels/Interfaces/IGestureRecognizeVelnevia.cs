/*
 * Two callbacks, SlideDireita and SlideEsquerda, for an implementer to handle slides.
 */
namespace QuaroTro.Telas.ViewModels.Interfaces
{
    public interface IGestureRecognizeVelnevia
    {
        void SlideDireita();
        void SlideEsquerda();
    }
}
