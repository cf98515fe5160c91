/*
 * Tells whether a contact is a single user or a group.
 */
namespace QuaroTro.EnumForms
{
    public enum EnumTipoContato
    {
        Usuario = 0,
        Grupo = 1
    }
}
