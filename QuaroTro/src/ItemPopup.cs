/*
 * Holds one popup entry's index, icon, title, optional subtitle, indicator and attached object,
 * filled either by the full constructor or by setting properties after the empty one.
 */
using System;

public class ItemPopup
{
    public int Index { get; set; }
    public string IconeFA { get; set; }
    public string Titulo { get; set; }
    public string SubTitulo { get; set; }
    public Enumeradores.IndicadorCellView Indicador { get; set; }
    public Object Objeto { get; set; }


    /// <summary>
    /// Only index, icon and title are required; omitted arguments leave SubTitulo empty, Indicador
    /// as Nenhum and Objeto null.
    /// </summary>
    public ItemPopup(int Index, string IconeFA, string Titulo, string SubTitulo = "", Enumeradores.IndicadorCellView Indicador = Enumeradores.IndicadorCellView.Nenhum, Object Objeto = null)
    {
        this.Index = Index;
        this.IconeFA = IconeFA;
        this.Titulo = Titulo;
        this.SubTitulo = SubTitulo;
        this.Indicador = Indicador;
        this.Objeto = Objeto;
    }

    /// <summary>
    /// Here the strings and Objeto start null, not empty.
    /// </summary>
    public ItemPopup()
    {
    }
}
