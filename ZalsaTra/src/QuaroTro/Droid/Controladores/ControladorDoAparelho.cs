/*
 * Exposes device identity (ID, manufacturer and model, OS release) through static Android build
 * data and UtilTelefone. It also forwards speech-to-text to the Speech helper and locks the
 * orientation of MainActivity.Activity.
 */
using Android.Content.PM;

using QuaroTro.Controladores;

using System.Threading.Tasks;

namespace QuaroTro.Droid.Controladores
{
    public class ControladorDoAparelho : IControladorDoAparelho
    {
        public string DeviceID => UtilTelefone.DeviceID;

        /// <summary>
        /// Manufacturer and model are joined by a hyphen and upper-cased, e.g. "Maker" and "X1"
        /// give "MAKER-X1"; any exception yields an empty string.
        /// </summary>
        public string NomeAparelho
        {
            get
            {
                try
                {
                    string manufacturer = Android.OS.Build.Manufacturer;
                    string model = Android.OS.Build.Model;

                    return (manufacturer + "-" + model).ToUpper();
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        public string VersaoOs
        {
            get
            {
                try
                {

                    // Release is the user-visible version string, not the API level; failures give
                    // an empty string.
                    return Android.OS.Build.VERSION.Release;

                }
                catch
                {

                    return string.Empty;

                }
            }
        }

        public Task<string> FalaToText(string txtPrompt)
        {
            return ZalsaTra.ObjetosAndroid.Speech.Instancia.FalaToText(txtPrompt);
        }


        /// <summary>
        /// Both orientation methods set a lock on the main activity that stays until the other is
        /// called.
        /// </summary>
        public void ForceLandscape()
        {
            MainActivity.Activity.RequestedOrientation = ScreenOrientation.Landscape;
        }

        public void ForcePortrait()
        {
            MainActivity.Activity.RequestedOrientation = ScreenOrientation.Portrait;
        }

        public void Vibre(int TempoMs = 1000)
        {
            
        }


    }
}
