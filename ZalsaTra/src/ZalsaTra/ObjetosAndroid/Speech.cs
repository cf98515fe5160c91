using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Speech;

using QuaroTro.Droid;

namespace ZalsaTra.ObjetosAndroid
{
    /// <summary>
    /// Dictation through the phone's speech recognizer; gives the first text it heard, or an empty
    /// string when the user cancels.
    /// </summary>
    public class Speech
    {
        const int RequestFala = 10;

        public static Speech Instancia { get; } = new Speech();

        public Task<string> FalaToText(string prompt)
        {
            var Resultado = new TaskCompletionSource<string>();
            var activity = MainActivity.Activity;

            void AoResultado(int requestCode, Result resultCode, Intent data)
            {
                if (requestCode != RequestFala)
                    return;

                activity.ResultadoDeAtividade -= AoResultado;
                var textos = resultCode == Result.Ok ? data?.GetStringArrayListExtra(RecognizerIntent.ExtraResults) : null;
                Resultado.TrySetResult(textos != null && textos.Count > 0 ? textos[0] : string.Empty);
            }

            activity.ResultadoDeAtividade += AoResultado;

            var intent = new Intent(RecognizerIntent.ActionRecognizeSpeech);
            intent.PutExtra(RecognizerIntent.ExtraLanguageModel, RecognizerIntent.LanguageModelFreeForm);
            intent.PutExtra(RecognizerIntent.ExtraPrompt, prompt);
            activity.StartActivityForResult(intent, RequestFala);

            return Resultado.Task;
        }
    }
}
