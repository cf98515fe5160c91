/*
 * Tag kinds start at one, so default zero matches no member.
 */
namespace QuaroTro.EnumForms
{
    public enum EnumTipoTagTarefa
    {
        Codigo = 1,
        Execucao = 2,
        Prioridade = 3,
        Ticket = 4,
        Pendencia = 5,
    }
}
