/*
 * Lets the user pick any file through the system chooser and hands the result back as a FileInfo.
 * PickFile starts TelaPickFile and subscribes to that activity's static event. The activity opens
 * the chooser, turns the returned URI into a path with UtilioAndroid.GetPath, raises the event
 * with a FileInfo, or null on cancel, and then finishes. On the first callback the instance
 * unsubscribes and raises its own onPickFile, passing null when the file does not exist.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Xamarin.Essentials;
using System;
using System.IO;
using Shared = QuaroTro;

namespace ZalsaTra
{
    public class UtilPickFileAndroid
    {
        public event DelegatePickFile onPickFile;

        public void PickFile()
        {
            try
            {
                Intent Selecionar = new Intent(UtilApp.Contexto, typeof(TelaPickFile));
                // NewTask is set because the activity is started from the application context, not
                // from an activity.
                Selecionar.SetFlags(ActivityFlags.NewTask);
                UtilApp.Contexto.StartActivity(Selecionar);
                // Because the subscription is on a static event, it stays attached until a
                // callback arrives or the catch below removes it.
                TelaPickFile.onPickFile += TelaPickFile_onPickFile;
            }
            catch (System.Exception EX)
            {
                FinalizePickFile();
                UtilExcessao.TrateExcessao(EX);
                throw;
            }
        }

        private void FinalizePickFile()
        {
            // Unsubscribing here stops a later pick from any other instance from calling back into
            // this one.
            TelaPickFile.onPickFile -= TelaPickFile_onPickFile;
        }

        private void TelaPickFile_onPickFile(FileInfo File)
        {
            FinalizePickFile();
            TrateArquivoEscolhido(File);
        }

        private void TrateArquivoEscolhido(FileInfo File)
        {
            try
            {
                // A missing or nonexistent file is reported as null, so listeners get the same
                // result for a cancel as for a path that could not be resolved.
                if (File != null && File.Exists)
                    onPickFile?.Invoke(File);
                else
                    onPickFile?.Invoke(null);
            }
            catch (System.Exception EX)
            {
                UtilEx.MostreExTela(EX);
            }
        }


        public delegate void DelegatePickFile(FileInfo File);
    }

    [Activity(ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    [Preserve(AllMembers = true)]
    public class TelaPickFile : Activity
    {
        public static event PickFile onPickFile;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            AbraPickFile();
        }

        private void AbraPickFile()
        {
            try
            {
                Intent intent = new Intent(Intent.ActionGetContent);
                intent.SetType("*/*");
                intent.AddCategory(Intent.CategoryOpenable);
                // The chooser result comes back in OnActivityResult; request code 0 is not checked
                // there.
                StartActivityForResult(Intent.CreateChooser(intent, "Escolha o arquivo"), 0);
            }
            catch (System.Exception EX)
            {
                UtilEx.MostreExTela(EX);
            }
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);

                // A cancel raises null; any other result code is treated as a pick and reads
                // data.Data.
                if (resultCode == Result.Canceled)
                    onPickFile?.Invoke(null);
                else
                {
                    Android.Net.Uri uri = data.Data;
                    var path = UtilioAndroid.GetPath(this, uri);
                    // When GetPath gives null or empty, the raw URI path is used instead, and it
                    // may not point at a real file.
                    if (string.IsNullOrEmpty(path))
                        path = uri.Path;

                    onPickFile?.Invoke(new FileInfo(path));
                }

            }
            catch (System.Exception EX)
            {
                UtilEx.MostreExTela(EX);
            }
            finally
            {
                // The activity finishes in every case, including after an exception, so the picker
                // never stays open.
                this.Finish();
            }
        }

        public delegate void PickFile(FileInfo File);
    }
}
