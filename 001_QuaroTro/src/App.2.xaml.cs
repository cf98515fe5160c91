using SignaturePad.Forms;
using System;
using ImageCircle.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;
using System.Threading;

namespace QuaroTro {
    public partial class App : Application {
        /// <summary>
        /// Static members, so the screen size is shared app-wide.
        /// </summary>
        public struct Tela {
            public static int Largura { get; set; }
            public static int Altura { get; set; }
        }
        static readonly TimeSpan LockInitTimeout = TimeSpan.FromMinutes(1);

        /// <summary>
        /// Initial count one lets only one caller hold this lock at a time.
        /// </summary>
        static readonly SemaphoreSlim LockInit = new SemaphoreSlim(1);
    }
}
