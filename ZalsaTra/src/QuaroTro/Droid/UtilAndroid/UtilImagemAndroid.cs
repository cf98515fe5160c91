using System;
using System.IO;
using System.Threading.Tasks;

using SkiaSharp;

namespace QuaroTro.Droid.UtilAndroid
{
    public class UtilImagemAndroid
    {
        public static UtilImagemAndroid Instancia { get; } = new UtilImagemAndroid();

        /// <summary>
        /// Writes a JPEG copy of the image beside it, shrunk until it fits in TamanhoMaxKb, and
        /// returns its path. An image already small enough is copied at full size.
        /// </summary>
        public Task<string> Resize(string path, int tamanhoMaxKb)
        {
            return Task.Run(() =>
            {
                string destino = Path.Combine(Path.GetDirectoryName(path), $"{Path.GetFileNameWithoutExtension(path)}_{tamanhoMaxKb}kb.jpg");

                using (var original = SKBitmap.Decode(path))
                {
                    if (original == null)
                        throw new InvalidDataException("Imagem inválida: " + path);

                    double escala = 1;
                    while (true)
                    {
                        int largura = Math.Max(1, (int)(original.Width * escala));
                        int altura = Math.Max(1, (int)(original.Height * escala));

                        using (var reduzida = original.Resize(new SKImageInfo(largura, altura), SKFilterQuality.Medium))
                        using (var dados = reduzida.Encode(SKEncodedImageFormat.Jpeg, 80))
                        {
                            // Each pass shrinks the sides by 20% until the file fits or the image is a
                            // few pixels wide.
                            if (dados.Size <= tamanhoMaxKb * 1024L || largura <= 16 || altura <= 16)
                            {
                                using (var arquivo = File.Create(destino))
                                    dados.SaveTo(arquivo);
                                return destino;
                            }
                        }

                        escala *= 0.8;
                    }
                }
            });
        }
    }
}
