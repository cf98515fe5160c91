// Stands in for PCLStorage (FileSystem.Current, IFile, IFolder): the file system of the app's data folder, over
// System.IO. A relative path is taken under that folder.
using System.IO;
using System.Threading.Tasks;
using Pacotes;

namespace PCLStorage
{
    public enum CreationCollisionOption
    {
        ReplaceExisting,
        OpenIfExists
    }

    public enum FileAccess
    {
        Read,
        ReadAndWrite
    }

    public interface IFile
    {
        string Path { get; }
        Task<Stream> OpenAsync(FileAccess fileAccess);
    }

    public interface IFolder
    {
        string Path { get; }
        Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option);
        Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option);
    }

    public interface IFileSystem
    {
        Task<IFile> GetFileFromPathAsync(string path);
        Task<IFolder> GetFolderFromPathAsync(string path);
    }

    public static class FileSystem
    {
        public static IFileSystem Current { get; } = new SistemaDeArquivos();

        sealed class SistemaDeArquivos : IFileSystem
        {
            /// <summary>Null when no such file exists.</summary>
            public Task<IFile> GetFileFromPathAsync(string path)
            {
                var completo = System.IO.Path.Combine(Telefone.PastaDados, path);
                return Task.FromResult<IFile>(File.Exists(completo) ? new Arquivo(completo) : null);
            }

            /// <summary>Null when no such folder exists.</summary>
            public Task<IFolder> GetFolderFromPathAsync(string path)
            {
                var completo = System.IO.Path.Combine(Telefone.PastaDados, path);
                return Task.FromResult<IFolder>(Directory.Exists(completo) ? new Pasta(completo) : null);
            }
        }

        sealed class Arquivo : IFile
        {
            public Arquivo(string path)
            {
                Path = path;
            }

            public string Path { get; }

            public Task<Stream> OpenAsync(FileAccess fileAccess)
            {
                Stream stream = fileAccess == FileAccess.Read
                    ? File.OpenRead(Path)
                    : File.Open(Path, FileMode.Open, System.IO.FileAccess.ReadWrite);
                return Task.FromResult(stream);
            }
        }

        sealed class Pasta : IFolder
        {
            public Pasta(string path)
            {
                Path = path;
            }

            public string Path { get; }

            public Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option)
            {
                var caminho = System.IO.Path.Combine(Path, desiredName);
                if (option == CreationCollisionOption.ReplaceExisting && Directory.Exists(caminho))
                    Directory.Delete(caminho, true);
                Directory.CreateDirectory(caminho);
                return Task.FromResult<IFolder>(new Pasta(caminho));
            }

            public Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option)
            {
                var caminho = System.IO.Path.Combine(Path, desiredName);
                if (option == CreationCollisionOption.ReplaceExisting || !File.Exists(caminho))
                    File.Create(caminho).Dispose();
                return Task.FromResult<IFile>(new Arquivo(caminho));
            }
        }
    }
}
