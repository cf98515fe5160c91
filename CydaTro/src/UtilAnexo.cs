/*
 * Reads and writes attachment files through the PCLStorage file system. Reading helpers turn a
 * path into a stream, a byte array or a base64 string. Saving helpers take a stream, bytes or
 * base64 and pass them through three private overloads; the base64 overload decodes its input and
 * hands it to the byte overload. Each of the three overloads gets its target file from
 * ObtenhaArquivoParaEscrita, under the folder held in UtilDiretorio.DiretorioRaiz. Photos go to
 * the Imagens subfolder under a new GUID name, and other files go to Arquivos under the name the
 * caller gives.
 */
using PCLStorage;
using System;
using System.IO;
using System.Threading.Tasks;
using FileAccess = PCLStorage.FileAccess;

namespace CydaTro
{
    public class UtilAnexo
    {
        /// <summary>
        /// Null input raises ArgumentNullException. Malformed text lets the FormatException from
        /// Convert.FromBase64String reach the caller; for example, "AQI=" decodes to the two bytes
        /// 1 and 2.
        /// </summary>
        public static byte[] Base64ToArray(string base64)
        {
            if (base64 == null)
            {
                throw new ArgumentNullException("base64");
            }
            return Convert.FromBase64String(base64);
        }

        /// <summary>
        /// Returns null for an empty path, missing file system, missing file or any error; the
        /// caller owns and must dispose the returned stream.
        /// </summary>
        public static async Task<Stream> ObtenhaStreamAsync(string caminhoArquivo)
        {
            try
            {
                if (string.IsNullOrEmpty(caminhoArquivo))
                {
                    return null;
                }
                if (FileSystem.Current == null)
                {
                    return null;
                }
                IFile arquivo = await FileSystem.Current.GetFileFromPathAsync(caminhoArquivo);
                if (arquivo == null)
                {
                    return null;
                }
                // The stream is handed back still open and is not wrapped in using, because the
                // caller takes it over.
                Stream stream = await arquivo.OpenAsync(FileAccess.Read);
                return stream;
            }
            catch (Exception ex)
            {
                // The error is logged with the false flag and swallowed, so control falls through
                // to the null return.
                UtilExcessao.TrateExcessao(ex, false);
            }
            return null;
        }
        /// <summary>
        /// Errors propagate to the caller, unlike ObtenhaStreamAsync, which returns null.
        /// </summary>
        public static async Task<byte[]> ObtenhaByteArrayFromFileAsync(string caminhoArquivo)
        {
            try
            {
                // This method has no check for a null or empty path or for a missing file system,
                // unlike ObtenhaStreamAsync.
                IFile arquivo = await FileSystem.Current.GetFileFromPathAsync(caminhoArquivo);
                if (arquivo == null)
                {
                    return null;
                }
                // The file is opened for read and write even though it is only read.
                using (System.IO.Stream stream = await arquivo.OpenAsync(FileAccess.ReadAndWrite))
                {
                    // The await completes inside the using block, so the file stream is disposed
                    // only after the whole copy has finished.
                    return await StreamToByteArrayAsync(stream);
                }
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Copies from the stream's current position to its end. The source stream is not disposed
        /// here and stays with the caller.
        /// </summary>
        public static async Task<byte[]> StreamToByteArrayAsync(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
            {
                await stream.CopyToAsync(memoryStream);
                // ToArray returns exactly the bytes written, not the memory stream's larger
                // internal buffer.
                byte[] bytes = memoryStream.ToArray();
                return bytes;
            }
        }

        /// <summary>
        /// Any failure or missing file yields an empty string, so empty means both no file and an
        /// error.
        /// </summary>
        public static async Task<string> ObtenhaAnexoBase64FromFileAsync(string caminhoArquivo)
        {
            try
            {
                IFile arquivo = await FileSystem.Current.GetFileFromPathAsync(caminhoArquivo);
                if(arquivo == null)
                {
                    return string.Empty;
                }
                using (System.IO.Stream stream = await arquivo.OpenAsync(FileAccess.ReadAndWrite))
                {
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        await stream.CopyToAsync(memoryStream);
                        // Base64 output is about four thirds of the input size; for example, 3
                        // bytes become 4 characters.
                        return Convert.ToBase64String(memoryStream.ToArray());
                    }
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            return string.Empty;
        }

        public static async Task<string> SalveFotoDiretorioTempVelneviaAsync(Stream stream)
        {
            // Each photo gets a new GUID name, so saves never overwrite each other.
            return await SalveArquivoDiretorioTempVelneviaAsync($"{Guid.NewGuid()}.png", Enumeradores.DiretorioTemp.Imagens, stream);
        }
        /// <summary>
        /// Uses the same GUID naming and Imagens folder as the stream overload. The .png name is
        /// applied whatever the bytes hold.
        /// </summary>
        public static async Task<string> SalveFotoDiretorioTempVelneviaAsync(byte[] bytes)
        {
            return await SalveArquivoDiretorioTempVelneviaAsync($"{Guid.NewGuid()}.png", Enumeradores.DiretorioTemp.Imagens, bytes);
        }
        public static async Task<string> SalveFotoDiretorioTempVelneviaAsync(string base64)
        {
            return await SalveArquivoDiretorioTempVelneviaAsync($"{Guid.NewGuid()}.png", Enumeradores.DiretorioTemp.Imagens, base64);
        }

        /// <summary>
        /// Files keep the caller's name, so saving twice under one name replaces the first file.
        /// </summary>
        public static async Task<string> SalveArquivoAsync(string nomeArquivo, Stream stream)
        {
            return await SalveArquivoDiretorioTempVelneviaAsync(nomeArquivo, Enumeradores.DiretorioTemp.Arquivos, stream);
        }
        public static async Task<string> SalveArquivoAsync(string nomeArquivo, byte[] bytes)
        {
            return await SalveArquivoDiretorioTempVelneviaAsync(nomeArquivo, Enumeradores.DiretorioTemp.Arquivos, bytes);
        }
        public static async Task<string> SalveArquivoAsync(string nomeArquivo, string base64)
        {
            return await SalveArquivoDiretorioTempVelneviaAsync(nomeArquivo, Enumeradores.DiretorioTemp.Arquivos, base64);
        }

        /// <summary>
        /// A missing root folder makes the null-conditional calls return null, which callers turn
        /// into an empty path.
        /// </summary>
        private static async Task<IFile> ObtenhaArquivoParaEscrita(string nomeArquivo, Enumeradores.DiretorioTemp diretorio)
        {
            //Root
            IFolder VelneviaRoot = await FileSystem.Current.GetFolderFromPathAsync(UtilDiretorio.DiretorioRaiz);
            //Subdiretorio
            IFolder VelneviaFolder = VelneviaRoot == null ? null : await VelneviaRoot.CreateFolderAsync(diretorio.ToString(), CreationCollisionOption.OpenIfExists);
            //Arquivo final
            IFile FotoSalva = VelneviaFolder == null ? null : await VelneviaFolder.CreateFileAsync(nomeArquivo, CreationCollisionOption.ReplaceExisting);
            // This is null when either the root folder or the subfolder could not be obtained. An
            // existing file of the same name has already been replaced here.
            return FotoSalva;
        }
        
        /// <summary>
        /// The input stream is read from its current position and is not disposed; the caller still
        /// owns it.
        /// </summary>
        private static async Task<string> SalveArquivoDiretorioTempVelneviaAsync(string nomeArquivo, Enumeradores.DiretorioTemp diretorio, Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            try
            {
                IFile FotoSalva = await ObtenhaArquivoParaEscrita(nomeArquivo, diretorio);
                if (FotoSalva == null)
                {
                    // This empty-path result is returned without logging, so the caller must check
                    // for it.
                    return string.Empty;
                }
                // save to it
                using (Stream outputStream = await FotoSalva.OpenAsync(FileAccess.ReadAndWrite))
                {
                    await stream.CopyToAsync(outputStream);
                }
                return FotoSalva.Path;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                // The error is logged and then still rethrown to the caller.
                throw;
            }
        }

        /// <summary>
        /// An empty array still creates an empty file, because the target file was already created
        /// fresh.
        /// </summary>
        private static async Task<string> SalveArquivoDiretorioTempVelneviaAsync(string nomeArquivo, Enumeradores.DiretorioTemp diretorio, byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }
            try
            {
                IFile FotoSalva = await ObtenhaArquivoParaEscrita(nomeArquivo, diretorio);
                if (FotoSalva == null)
                {
                    return string.Empty;
                }
                using (var stream = await FotoSalva.OpenAsync(FileAccess.ReadAndWrite))
                {
                    // The write is synchronous on the opened file stream; disposing the stream at
                    // the end of the using block finishes the file.
                    stream.Write(bytes, 0, bytes.Length);
                }
                return FotoSalva.Path;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// The null check sits inside the try, so here, unlike the other overloads, a null input is
        /// logged before it is rethrown. An error raised in the byte overload is logged there and
        /// then logged again here.
        /// </summary>
        private static async Task<string> SalveArquivoDiretorioTempVelneviaAsync(string nomeArquivo, Enumeradores.DiretorioTemp diretorio, string base64)
        {
            try
            {
                if (base64 == null)
                {
                    throw new ArgumentNullException("base64");
                }
                byte[] bytes = Base64ToArray(base64);
                return await SalveArquivoDiretorioTempVelneviaAsync(nomeArquivo, diretorio, bytes);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// A zero limit accepts only empty attachments, and a negative size always passes.
        /// </summary>
        public static bool TamanhoAnexoValido(long tamanhoAnexoByte, long tamanhoMaxMb)
        {
            // Megabytes are binary: 5 MB allows 5 * 1024 * 1024 = 5242880 bytes, and the limit
            // itself is accepted.
            long tamanhoMaxByte = tamanhoMaxMb * 1024 * 1024;
            return tamanhoAnexoByte <= tamanhoMaxByte;
        }
    }
}
