/*
 * View model for an image shown in the app, holding local paths, cloud URLs and, in ImagemOrigem,
 * the object it came from. Erro, Inconsistente and GeraThumb derive their state only from which of
 * CaminhoFull, CaminhoThumb, Url and Sync are set. FacaDownload and AtualizeThumb dispatch on the
 * runtime type of ImagemOrigem. Task attachments go through the task service and checklist photo
 * answers through the checklist service. Any other origin raises an exception that is logged
 * rather than passed on.
 */
using SQLite;
using System;

namespace CydaTro.Objetos
{
    public class AppImagem
    {
        /// <summary>
        /// Objeto com a imagem esta de origem, AnexoTarefa, Anexo Despesa ou reposta de checklist
        /// </summary>
        public object ImagemOrigem { get; set; }

        /// <summary>
        /// Caminho/path ate o arquivo fisico, pode ser uma extensao.TEMP
        /// </summary>
        public string CaminhoFull { get; set; }

        /// <summary>
        /// caminho/path ate a thumb da imagem
        /// </summary>
        public string CaminhoThumb { get; set; }

        /// <summary>
        /// URL pra omatenção e download da imagem
        /// </summary>
        public string Url { get; set; }

        public string UrlThumb { get; set; }

        public string UrlImage { get; set; }

        /// <summary>
        /// legenda da image
        /// </summary>
        public string Legenda { get; set; }

        /// <summary>
        /// useado no chcky
        /// </summary>
        public int Rotacao { get; set; }

        /// <summary>
        /// foi sincronizada com a aws?
        /// </summary>
        public bool Sync { get; set; }

        /// <summary>
        /// Origem da foto
        /// </summary>
        public Enumeradores.OrigemImagem Origem { get; set; }

        /// <summary>
        /// Data da inclusão no aparelho
        /// </summary>
        [Ignore]
        public DateTime Data { get; set; }

        /// <summary>
        /// Nome do arquivo em disco
        /// </summary>
        [Ignore]
        public string FileName { get; set; }

        /// <summary>
        /// Arquivo com erro
        /// </summary>
        public bool Erro
        {
            get {
                // An error only when there is no full path, no thumbnail and no URL, so there is
                // nothing to display or fetch.
                return string.IsNullOrWhiteSpace(CaminhoFull) && string.IsNullOrWhiteSpace(CaminhoThumb) && string.IsNullOrWhiteSpace(Url);
            }
        }

        /// <summary>
        /// arquivo esta inconsistente (nao tem o caminho na aws)
        /// </summary>
        public bool Inconsistente
        {
            get
            {
                // True when the image is marked synced but has no URL while still having some
                // local path. For example, Sync true, Url empty and CaminhoThumb set give true.
                return Sync && string.IsNullOrWhiteSpace(Url) && !Erro;
            }
        }

        /// <summary>
        /// Gerar Thumb
        /// </summary>
        public bool GeraThumb
        {
            get
            {
                // A thumbnail is needed only when a full file exists but no thumb path has been
                // recorded.
                return string.IsNullOrEmpty(CaminhoThumb) && !string.IsNullOrEmpty(CaminhoFull);
            }
        }

        /// <summary>
        /// Extensao do anexo ex: .jpg
        /// </summary>
        public string Extensao
        {
            get
            {
                if (string.IsNullOrWhiteSpace(CaminhoFull))
                    return string.Empty;
                // Path.GetExtension can throw on invalid path characters; that case yields an
                // empty extension, the same as a blank path.
                try
                {
                    return System.IO.Path.GetExtension(CaminhoFull);
                }
                catch
                {
                    return string.Empty;

                }

            }
        }

        public System.Threading.Tasks.Task<AppImagem> FacaDownload()
        {
            // A Resposta whose question is not a photo question, or any other origin type, throws
            // here and is logged. On every failure, and when ImagemOrigem is null, the method
            // returns a null Task rather than a task of null, so callers must check before
            // awaiting.
            try
            {
                if (ImagemOrigem != null)
                {
                    if (ImagemOrigem is AnexoTarefa)
                    {
                        return DownloadAnexoTarefa();
                    }
                    else if (ImagemOrigem is Resposta)
                    {
                        Resposta resposta = ImagemOrigem as Resposta;

                        if (resposta.Pergunta.TipoResposta == (int)Enumeradores.TipoResposta.Foto)
                        {
                            return DownloadFotoQuestionario(resposta);
                        }

                    }

                    throw new Exception("Download não implementado");
                }
            }
            catch (Exception er)
            {
                UtilExcessao.TrateExcessao(er, false);
            }

            return null;

        }

        private async System.Threading.Tasks.Task<AppImagem> DownloadAnexoTarefa()
        {
            // On success the downloaded file path is written into CaminhoFull. Any other result
            // yields null and leaves CaminhoFull unchanged.
            RetornoDownload retorno = await CydaTro.Servicos.ServicoDeTarefa.ObtenhaServico().FacaDownloadAnexoFromServer(ImagemOrigem as AnexoTarefa, "");
            if (retorno.Retorno == Enumeradores.RetornoDownload.Ok)
            {
                CaminhoFull = retorno.Arquivo;
                return this;
            }
            return null;
        }

        private async System.Threading.Tasks.Task<AppImagem> DownloadFotoQuestionario(Resposta resposta)
        {
            // Downloads from this object's Url, then stores the new path both here and on the
            // checklist answer, so later loads find the local file.
            RetornoDownload retorno = await UtilAwsS3.Download(Url, "");
            if (retorno.Retorno == Enumeradores.RetornoDownload.Ok && retorno.Arquivo != null)
            {
                CaminhoFull = retorno.Arquivo;
                CydaTro.Servicos.ServicoDeChecklist.ObtenhaServico().AtualizePathFoto(resposta, retorno.Arquivo);
                return this;
            }
            return null;
        }


        public void AtualizeThumb()
        {
            try
            {
                // Saves CaminhoThumb to the store of the origin. Expense attachments are skipped
                // silently; a null or unsupported origin throws inside the try and is only logged.
                if (ImagemOrigem is AnexoTarefa)
                {
                    AnexoTarefa anexo = ImagemOrigem as AnexoTarefa;
                    // Uses the attachment's local Codigo, so the AnexoTarefa must already be
                    // saved.
                    CydaTro.Servicos.ServicoDeTarefa.ObtenhaServico().AtualizeThumbAnexo(anexo.Codigo, this.CaminhoThumb);
                }
                else if (ImagemOrigem is AnexoDespesa)
                {
                    return;
                }
                else
                {
                    Resposta resposta = ImagemOrigem as Resposta;

                    if (resposta != null && resposta.Pergunta.TipoResposta == (int)Enumeradores.TipoResposta.Foto)
                    {
                        CydaTro.Servicos.ServicoDeChecklist.ObtenhaServico().AtualizeThumbPathFoto(resposta, CaminhoThumb);
                    }
                    else
                    {
                        throw new Exception("Atualização de thumb não implementado");
                    }

                }

            }
            catch (Exception er)
            {
                UtilExcessao.TrateExcessao(er, false);

            }

        }

        [Ignore]
        public System.IO.Stream ImageStream { get; set; }


        public AppImagem()
        {

        }
    }
}
