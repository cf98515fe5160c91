// Stands in for Xam.Plugin.Media (Plugin.Media.CrossMedia and Plugin.Media.Abstractions): the camera and the
// gallery are the phone, which hands a file (Pacotes.Telefone.EntregueFoto); the file is brought into the app's
// folder, scaled down and compressed as the options ask (SkiaSharp), and returned as a MediaFile.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Pacotes;
using Plugin.Media.Abstractions;
using SkiaSharp;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize
    {
        Full,
        MaxWidthHeight
    }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
        public int? MaxWidthHeight { get; set; }
        public int CompressionQuality { get; set; } = 100;
    }

    public class StoreCameraMediaOptions : PickMediaOptions
    {
        public string Directory { get; set; }
        public bool SaveToAlbum { get; set; }
        public bool SaveMetaData { get; set; }
        public bool AllowCropping { get; set; }
    }

    public class MultiPickerOptions
    {
        public int MaximumImagesCount { get; set; }
    }

    public class MediaFile
    {
        internal MediaFile(string path, string originalFilename)
        {
            Path = path;
            OriginalFilename = originalFilename;
        }

        public string Path { get; }
        public string OriginalFilename { get; }

        public Stream GetStream()
        {
            return File.OpenRead(Path);
        }
    }

    public interface IMedia
    {
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        bool IsPickPhotoSupported { get; }
        Task<bool> Initialize();
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
        Task<List<MediaFile>> PickPhotosAsync(PickMediaOptions options = null, MultiPickerOptions pickerOptions = null);
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new MidiaDoTelefone();

        sealed class MidiaDoTelefone : IMedia
        {
            public bool IsCameraAvailable => true;
            public bool IsTakePhotoSupported => true;
            public bool IsPickPhotoSupported => true;

            public Task<bool> Initialize()
            {
                return Task.FromResult(true);
            }

            public async Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
            {
                var foto = Android.Hospedeiro.TomeArquivoGuardado() ?? await Telefone.Fotos.Aguarde("Câmera aberta");
                return foto == null ? null : Traga(foto, options.Directory ?? "", options);
            }

            public async Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
            {
                var foto = Android.Hospedeiro.TomeArquivoGuardado() ?? await Telefone.Fotos.Aguarde("Galeria aberta");
                return foto == null ? null : Traga(foto, "temp", options ?? new PickMediaOptions());
            }

            /// <summary>The phone picks one photo at a time; an empty pick returns null, as a cancelled picker does.</summary>
            public async Task<List<MediaFile>> PickPhotosAsync(PickMediaOptions options = null, MultiPickerOptions pickerOptions = null)
            {
                var foto = await PickPhotoAsync(options);
                return foto == null ? null : new List<MediaFile> { foto };
            }

            /// <summary>Into the app's external Pictures folder, as the package does on Android.</summary>
            static MediaFile Traga(string origem, string pasta, PickMediaOptions options)
            {
                var destino = Path.Combine(Android.App.Application.Context.GetExternalFilesDir(Android.OS.Environment.DirectoryPictures).Path, pasta);
                Directory.CreateDirectory(destino);
                destino = Path.Combine(destino, "IMG_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".jpg");

                using (var imagem = SKBitmap.Decode(origem))
                {
                    if (imagem == null)
                        throw new NotSupportedException("O arquivo não é uma imagem: " + origem);

                    var escala = 1f;
                    if (options.PhotoSize == PhotoSize.MaxWidthHeight && options.MaxWidthHeight > 0)
                        escala = Math.Min(1f, (float)options.MaxWidthHeight.Value / Math.Max(imagem.Width, imagem.Height));

                    var info = new SKImageInfo(Math.Max(1, (int)(imagem.Width * escala)), Math.Max(1, (int)(imagem.Height * escala)));
                    using (var final = escala < 1f ? imagem.Resize(info, SKFilterQuality.High) : imagem.Copy())
                    using (var quadro = SKImage.FromBitmap(final))
                    using (var dados = quadro.Encode(SKEncodedImageFormat.Jpeg, options.CompressionQuality))
                    using (var arquivo = File.Create(destino))
                        dados.SaveTo(arquivo);
                }
                return new MediaFile(destino, Path.GetFileName(origem));
            }
        }
    }
}
