/*
 * Defines a two-member enum with explicit values: Todas is 0 and SemResposta is 1.
 */
namespace CydaTro.Enuns
{
    public enum FiltroRespostaQuestionario
    {
        Todas = 0,
        SemResposta = 1
    }
}
