/*
 * Explicit values keep each task state's number fixed if members are reordered.
 */
namespace QuaroTro.EnumForms
{
    public enum EnumStatusTarefa
    {
        EmAberto = 0,
        EmExecucao = 1,
        Finalizada = 2,
        EmPausa = 3,
        EmDeslocamento = 4,
    }
}
