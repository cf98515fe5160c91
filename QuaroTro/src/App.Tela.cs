/*
 * Nested in App, a struct holds static integers Largura and Altura; both stay 0 until set.
 */
using System;
using Xamarin.Forms;

namespace QuaroTro {
    public partial class App : Application {
        public struct Tela {
            public static int Largura { get; set; }
            public static int Altura { get; set; }
        }
    }
}
