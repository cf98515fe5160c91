/*
 * Moves files to and from remote storage over HTTP. Download fetches a URL and saves the body
 * under the app's root directory, returning a status object. The upload methods first get a
 * pre-signed link and key from UtilAmbiente.GetKeyToUploadAsync, then send the stream through
 * CentralDeEventos. They return a public URL built from a configurable base plus the key, or an
 * empty string when either step fails.
 */
using CydaTro.ObjetosJSON;
using CydaTro.Objetos;
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace CydaTro
{
    public static class UtilAwsS3
    {
        /// <summary>
        ///  Faz o download de um arquivo na url e salva em um novo arquivo idêntico 
        /// </summary>
        /// <param name="url">Url base para o arquivo</param>
        /// <param name="nomeArquivoSemExtensao">se '', coleta o valor da URL</param>
        public static async Task<RetornoDownload> Download(string url, string nomeArquivoSemExtensao = "")
        {
            try
            {
                // An invalid URL throws here and is caught below, giving the ErroConexao result.
                Uri uri = new Uri(url);
                if (string.IsNullOrEmpty(nomeArquivoSemExtensao))
                {
                    // The name is taken from the URL path, without the query string.
                    nomeArquivoSemExtensao = Path.GetFileNameWithoutExtension(uri.AbsolutePath);
                }
                // The extension always comes from the URL, even when a name is passed in. For
                // example, a path /fotos/a1.jpg with name "b" saves as b.jpg, and with no name
                // saves as a1.jpg.
                string extensao = Path.GetExtension(uri.AbsolutePath);
                string nomeArquivo = Path.Combine(UtilDiretorio.DiretorioRaiz, $"{nomeArquivoSemExtensao}{extensao}");
                using (var client = new HttpClient())
                {
                    using (var httpResponse = await client.GetAsync(uri))
                    {
                        if (httpResponse.IsSuccessStatusCode)
                        {
                            using (Stream stream = await httpResponse.Content.ReadAsStreamAsync())
                            {
                                // The body is saved at the path built above, in the directory from
                                // UtilDiretorio.DiretorioRaiz.
                                await UtilAnexo.SalveArquivoAsync(nomeArquivo, stream);
                            }
                            return new RetornoDownload(url, nomeArquivo, Enumeradores.RetornoDownload.Ok, "");
                        }
                        else
                        {
                            // For a non-success HTTP status, the original URL is kept but the file
                            // path is empty.
                            return new RetornoDownload(url, "", Enumeradores.RetornoDownload.Negado, "");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // For any exception, the URL and path are empty and the exception message is
                // returned.
                return new RetornoDownload("", "", Enumeradores.RetornoDownload.ErroConexao, ex.Message);
            }
        }
        
        public static async Task<string> UploadFileAsync(Stream arquivo, Enumeradores.AnexoPara para, string extensao)
        {
            // A null stream throws before any remote call is made.
            if(arquivo == null)
            {
                throw new ArgumentNullException("arquivo");
            }

            try
            {
                PreSignedUrl urlPre = await UtilAmbiente.GetKeyToUploadAsync(para, extensao);
                // A missing pre-signed link and a failed upload both lead to the empty-string
                // result.
                bool EnviouOK = urlPre != null;
                if (EnviouOK)
                {
                    EnviouOK = await UploadObjectAsync(urlPre.LinkToUp, arquivo);
                }
                if (EnviouOK)
                {
                    // The public URL is the base from the QUAROTRO_URL_ARQUIVOS environment
                    // variable, or a built-in default, followed by the key from the pre-signed
                    // response.
                    var url = (Environment.GetEnvironmentVariable("QUAROTRO_URL_ARQUIVOS") ?? "https://producao.bucket.example/") + urlPre.Key;
                    // Records the final URL as a New Relic breadcrumb.
                    FenraVex.Utilidades.UtilNewRelic.RecordBreadCrumb(
                        "UploadFileAsync",
                        new System.Collections.Generic.Dictionary<string, object>() { { "URL", url } }
                    );
                    return url;
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static async Task<string> UploadFileAusenciaAsync(Stream arquivo, Enumeradores.AnexoPara para, string extensao)
        {
            if(arquivo == null)
            {
                throw new ArgumentNullException("arquivo");
            }

            try
            {
                PreSignedUrl urlPre = await UtilAmbiente.GetKeyToUploadAsync(para, extensao);
                bool EnviouOK = urlPre != null;
                if (EnviouOK)
                {
                    EnviouOK = await UploadObjectAsync(urlPre.LinkToUp, arquivo);
                }
                if (EnviouOK)
                {
                    // Same flow as UploadFileAsync but with no breadcrumb and a different default
                    // base when the environment variable is unset.
                    return (Environment.GetEnvironmentVariable("QUAROTRO_URL_ARQUIVOS") ?? "https://staging.bucket.example/") + urlPre.Key;
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static async Task<bool> UploadObjectAsync(string url, Stream Arquivo)
        {
            // Upload of the stream to the pre-signed link is handled by CentralDeEventos; its
            // boolean result decides success.
            return await CentralDeEventos.UploadByAmbienteAsync(url, Arquivo);
        }
    }
}
