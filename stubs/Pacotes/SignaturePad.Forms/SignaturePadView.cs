// Stands in for Xamarin.Controls.SignaturePad.Forms (SignaturePad.Forms.SignaturePadView): keeps the strokes the
// phone's finger draws (Desenhe) and gives them as an image, cropped to the strokes, drawn with SkiaSharp.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SkiaSharp;
using Xamarin.Forms;

// The app's XAML names the package's assembly; this maps that namespace onto this one.
[assembly: XmlnsDefinition("clr-namespace:SignaturePad.Forms;assembly=SignaturePad.Forms", "SignaturePad.Forms")]

namespace SignaturePad.Forms
{
    public enum SignatureImageFormat
    {
        Png
    }

    public class SignaturePadView : View
    {
        const float Espessura = 2f;

        readonly List<Point[]> tracos = new List<Point[]>();

        public bool IsBlank => tracos.Count == 0;

        /// <summary>One stroke of the finger, in the view's units.</summary>
        public void Desenhe(IEnumerable<Point> traco)
        {
            var pontos = traco.ToArray();
            if (pontos.Length > 0)
                tracos.Add(pontos);
        }

        public void Clear()
        {
            tracos.Clear();
        }

        /// <summary>Black strokes on white; null when nothing is drawn.</summary>
        public Task<Stream> GetImageStreamAsync(SignatureImageFormat format)
        {
            if (IsBlank)
                return Task.FromResult<Stream>(null);

            var pontos = tracos.SelectMany(t => t).ToArray();
            var esquerda = pontos.Min(p => p.X) - Espessura;
            var topo = pontos.Min(p => p.Y) - Espessura;
            var largura = (int)Math.Ceiling(pontos.Max(p => p.X) - esquerda + Espessura);
            var altura = (int)Math.Ceiling(pontos.Max(p => p.Y) - topo + Espessura);

            using (var imagem = new SKBitmap(largura, altura))
            using (var tela = new SKCanvas(imagem))
            using (var pincel = new SKPaint { Color = SKColors.Black, StrokeWidth = Espessura, Style = SKPaintStyle.Stroke, StrokeCap = SKStrokeCap.Round, StrokeJoin = SKStrokeJoin.Round, IsAntialias = true })
            {
                tela.Clear(SKColors.White);
                foreach (var traco in tracos)
                {
                    using (var caminho = new SKPath())
                    {
                        caminho.MoveTo((float)(traco[0].X - esquerda), (float)(traco[0].Y - topo));
                        foreach (var p in traco)
                            caminho.LineTo((float)(p.X - esquerda), (float)(p.Y - topo));
                        tela.DrawPath(caminho, pincel);
                    }
                }
                tela.Flush();

                using (var quadro = SKImage.FromBitmap(imagem))
                using (var dados = quadro.Encode(SKEncodedImageFormat.Png, 100))
                    return Task.FromResult<Stream>(new MemoryStream(dados.ToArray()));
            }
        }
    }
}
