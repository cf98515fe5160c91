// Stands in for ZXing.Net.Mobile and ZXing.Net.Mobile.Forms (ZXing.Mobile.MobileBarcodeScanner,
// ZXing.Net.Mobile.Forms.ZXingScannerPage): the camera is the phone, which hands the text it reads
// (Pacotes.Telefone.EntregueLeitura); it comes back as ZXing.Net's Result.
using System;
using System.Text;
using System.Threading.Tasks;
using Pacotes;
using Xamarin.Forms;
using ZXing;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanner
    {
        /// <summary>Null when the phone closes the scanner without a reading.</summary>
        public async Task<Result> Scan()
        {
            return Leitura.Resultado(await Telefone.Leituras.Aguarde(Leitura.Aviso));
        }
    }

    static class Leitura
    {
        internal const string Aviso = "Leitor de código aberto";

        internal static Result Resultado(string texto)
        {
            return texto == null ? null : new Result(texto, Encoding.UTF8.GetBytes(texto), new ResultPoint[0], BarcodeFormat.QR_CODE);
        }
    }
}

namespace ZXing.Net.Mobile.Forms
{
    /// <summary>Scans while on screen: each reading raises OnScanResult until IsScanning is turned off.</summary>
    public class ZXingScannerPage : ContentPage
    {
        bool lendo;
        int vez;

        public event Action<Result> OnScanResult;

        public bool IsScanning
        {
            get => lendo;
            set
            {
                if (lendo == value)
                    return;
                lendo = value;
                if (lendo)
                    Leia(++vez);
                else
                    Telefone.Leituras.Feche();
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            IsScanning = true;
        }

        protected override void OnDisappearing()
        {
            IsScanning = false;
            base.OnDisappearing();
        }

        async void Leia(int esta)
        {
            while (lendo && vez == esta)
            {
                var resultado = ZXing.Mobile.Leitura.Resultado(await Telefone.Leituras.Aguarde(ZXing.Mobile.Leitura.Aviso));
                if (resultado != null && lendo && vez == esta)
                    OnScanResult?.Invoke(resultado);
            }
        }
    }
}
