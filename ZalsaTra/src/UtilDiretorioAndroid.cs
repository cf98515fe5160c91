/*
 * Resolves storage folders. The private Personal folder holds the database file velnevia.db3. The
 * public Downloads, Documents and Pictures folders, and an images folder under the app's external
 * files, are created on each read when missing.
 */
using Android.OS;


using System.IO;





public class UtilDiretorioAndroid
{
    public static string DiretorioGeralVelnevia => System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
    public static string DiretorioExternoVelnevia => UtilApp.Contexto.GetExternalFilesDir(null).Path;

    public static string DiretorioDownloads
    {
        get
        {
            Java.IO.File root = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads);
            // Every read checks for the folder and creates it with its parents before returning
            // the path.
            if (!root.Exists()) root.Mkdirs();
            return root.ToString();
        }
    }

    public static string DiretorioArquivos
    {
        get
        {
            Java.IO.File root = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDocuments);
            if (!root.Exists()) root.Mkdirs();
            return root.ToString();
        }
    }

    public static string DiretorioImagensGeral
    {
        get
        {
            Java.IO.File root = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures);
            if (!root.Exists()) root.Mkdirs();
            return root.ToString();
        }
    }

    /// <summary>
    /// Created on demand under the app's external folder, for example ".../files/Pictures/Velnevia".
    /// </summary>
    public static string DiretorioImagensVelnevia
    {
        get
        {
            // Built under DiretorioExternoVelnevia, which reads the app's external files
            // directory.
            string VelneviaDir = Path.Combine(DiretorioExternoVelnevia, "Pictures", "Velnevia");

            var diretorio = new DirectoryInfo(VelneviaDir);
            if (!diretorio.Exists) diretorio.Create();

            return diretorio.FullName;
        }
    }

    /// <summary>
    /// Only builds the path: a Personal folder of "/x/files" gives "/x/files/velnevia.db3", and the
    /// file itself is not created.
    /// </summary>
    public static string ObtenhaDiretorioBDFull()
    {
        return Path.Combine(DiretorioGeralVelnevia, "velnevia.db3");
    }
}
