/*
 * Opens attachment files through the platform environment after checking read permission, and
 * gives attachment cells a name that always has an extension.
 */
using System;
using System.IO;
using QuaroTro.Util;
using Xamarin.Forms;
using QuaroTro;

public class UtilFile
{
    private static UtilFile _instancia;
    public static UtilFile Instancia
    {
        get
        {
            if (_instancia == null)
            {
                _instancia = new UtilFile();
            }
            return _instancia;
        }
    }

    /// <summary>
    /// This is async void, so callers cannot await it. Both failures, a refused permission or
    /// OpenFile returning false, reach the user as an alert instead of reaching the caller.
    /// </summary>
    public async void Open(string FullPath,string url)
    {
        var podeLerArquivo = await UtilPermissao.Instancia.PodeLerArquivo();
        if (podeLerArquivo)
        {
            var Abriu = await AmbienteForms.Instancia.OpenFile(FullPath, url);
            
            if (!Abriu)
            {
                await UtilDisplayAlert.DisplayAlertOk("Não foi possível abrir o arquivo solicitado, talvez ele não tenha um formado suportado pelo seu aparelho.", false);
            }
        } else
        {
            await UtilDisplayAlert.DisplayAlertOk("Não foi possível abrir o arquivo solicitado, acesso negado! Você precisa conceder permissão para leitura de arquivos.", false);
        }
        

    }

    /// <summary>
    /// A path with no extension gets .file appended, so report becomes report.file. A path that
    /// already has an extension is returned unchanged.
    /// </summary>
    public string GetNomeToCellAnexo(string Path)
    {
        if (String.IsNullOrEmpty(System.IO.Path.GetExtension(Path)))
        {
            return Path +  ".file";
        } else
        {
            return Path;
        }
    }
}
