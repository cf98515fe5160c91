/// <summary>
/// Holds hex colour strings. Only COR_PADRAO_TITULO and COR_PADRAO_SUBTITULO are public, and the
/// subtitle takes the ROXO value.
/// </summary>
public class UtilCorVelnevia
{
    private const string ROXO = "#9B19FF";
    private const string AZUL_ESCURO = "#1E88E5";
    private const string AZUL_CLARO = "#26C6DA";
    private const string LARANJA = "#FFB232";
    private const string AMARELO = "#E8FF00";
    private const string VERDE = "#09B24C";
    private const string VERMELHO = "#FC4B6C";
    private const string PRETO = "#000000";
    private const string BRANCO = "#FFFFFF";
    private const string CINZA = "#616163";

    public const string COR_PADRAO_TITULO = "#616163";   
    public const string COR_PADRAO_SUBTITULO = ROXO;               
}
