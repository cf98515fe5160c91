/*
 * Message states with explicit numbers; the default value zero is Enviada.
 */
namespace QuaroTro.EnumForms
{
    public enum StatusMensagem
    {

        Enviada = 0,
        Recebida = 1,
        Lida = 2,
        Erro = 3
    }
}
