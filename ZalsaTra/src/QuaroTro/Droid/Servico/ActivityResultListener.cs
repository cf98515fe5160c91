using System.Threading.Tasks;

using Android.App;
using Android.Content;

namespace QuaroTro.Droid.Servico
{
    /// <summary>
    /// Waits for the next activity result of the main activity: TaskBool is true when the opened
    /// screen returned Ok. It listens for one result only.
    /// </summary>
    public class ActivityResultListener
    {
        readonly TaskCompletionSource<bool> Resultado = new TaskCompletionSource<bool>();
        readonly MainActivity Activity;

        public Task<bool> TaskBool => Resultado.Task;

        public ActivityResultListener(MainActivity activity)
        {
            Activity = activity;
            Activity.ResultadoDeAtividade += OnActivityResult;
        }

        void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            Activity.ResultadoDeAtividade -= OnActivityResult;
            Resultado.TrySetResult(resultCode == Result.Ok);
        }
    }
}
