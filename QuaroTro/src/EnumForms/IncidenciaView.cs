namespace QuaroTro.EnumForms
{
    /// <summary>
    /// Filtro do mapa: por equipe ou por colaborador (valor guardado no Objeto da célula)
    /// </summary>
    public enum IncidenciaView
    {
        Equipe = 0,
        Colaborador = 1,
    }
}
