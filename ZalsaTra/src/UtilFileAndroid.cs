/*
 * Opens a file in another app: it builds a view intent from the file's URI, takes the MIME type
 * from its extension and shows a chooser from the main activity.
 */
using Android.Content;

using Java.IO;

using System;

using Xamarin.Forms;



public class UtilFileAndroid
{
    private static UtilFileAndroid _Instacia;
    /// <summary>
    /// Lazy singleton created on first access, without locking.
    /// </summary>
    public static UtilFileAndroid Instancia
    {
        get
        {
            if (_Instacia == null)
                _Instacia = new UtilFileAndroid();

            return _Instacia;
        }
    }

    public bool Open(string FullFile)
    {
        try
        {
            Intent target = new Intent(Intent.ActionView);

            File file = new File(FullFile);

            string extension = Android.Webkit.MimeTypeMap.GetFileExtensionFromUrl(Android.Net.Uri.FromFile(file).ToString());
            string mimetype = Android.Webkit.MimeTypeMap.Singleton.GetMimeTypeFromExtension(extension);

            if (string.IsNullOrEmpty(extension) || mimetype == null)
                target.SetDataAndType(Android.Net.Uri.FromFile(file), "text/*");
            else
                target.SetDataAndType(Android.Net.Uri.FromFile(file), mimetype);

            QuaroTro.Droid.MainActivity.Activity.StartActivity(Intent.CreateChooser(target, "Escolha"));

            // True means the chooser was started; an exception is passed to UtilExcessao and the
            // method returns false.
            return true;
        }
        catch (Exception ex)
        {
            UtilExcessao.TrateExcessao(ex, false);
        }

        return false;
    }
}
