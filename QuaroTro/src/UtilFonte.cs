/// <summary>
/// Font references, each combining a font file name and a font family name.
/// </summary>
public class UtilFonte
{
	public static string PoppinsBold { get => "Poppins-Bold.ttf#Poppins-Bold"; }
	public static string PoppinsRegular { get => "Poppins-Regular.ttf#Poppins-Regular"; }
}
