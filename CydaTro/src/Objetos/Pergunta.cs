/*
 * Models a checklist question stored in tbPergunta, with properties that format it for display and
 * build its photo list. RespostaTempPergunta must be set before the photo properties return
 * anything: ListaFotos queries ServicoDeChecklist with that answer's task, checklist and item on
 * every read. ListaFotosView and ShowBotaoCarregarFotos build on ListaFotos and apply the
 * environment's photo-limit flag. Reading ListaFotosView can also write LimiteFotosView.
 */
using static Enumeradores;
using CydaTro.Servicos;
using CydaTro.Utilidades;
using SQLite;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace CydaTro.Objetos
{
    [SQLite.Table("tbPergunta")]
    public class Pergunta
    {
        public Pergunta()
        {
        }

        /// <summary>
        /// The limiteFotos default of 3 matches the limit that ListaFotosView and
        /// ShowBotaoCarregarFotos work with; localizacaoFoto is stored in DadosGeograficosNaFoto.
        /// </summary>
        public Pergunta(long codigo, string descricao, string subDescricao, int tipoResposta, int ordem = 0, bool obrigatorio = false, int periodicidade = 0, 
                        bool questionarioEhPmoc = false, bool localizacaoFoto = false, int limiteFotos = 3)
        {
            Codigo = codigo;
            Descricao = descricao;
            SubDescricao = subDescricao;
            TipoResposta = tipoResposta;
            Ordem = ordem;
            Obrigatorio = obrigatorio;
            Periodicidade = periodicidade;
            QuestionarioEhPmoc = questionarioEhPmoc;
            DadosGeograficosNaFoto = localizacaoFoto;
            LimiteFotosView = limiteFotos;
        }

        public long Codigo { get; set; }
        public int TipoResposta { get; set; }
        public int Ordem { get; set; }
        public bool Obrigatorio { get; set; }
        public string Descricao { get; set; }
        public string SubDescricao { get; set; }
        public int Periodicidade { get; set; }
        public bool QuestionarioEhPmoc { get; set; }
        public bool DadosGeograficosNaFoto { get; set; }        
        public string DescricaoFormatada
        {
            get
            {
                // A required question gets a trailing asterisk, e.g. "Pressão" becomes "Pressão*".
                // For a PMOC questionnaire, the periodicity enum's name is prefixed as "<name> -
                // Pressão*". An integer with no matching enum member prints as the number.
                var formatado = Obrigatorio ? Descricao + "*" : Descricao;                
                var periodicidade = (EnumPeriodicidade)Periodicidade;                
                return QuestionarioEhPmoc ? periodicidade.ToString() + " - " + formatado : formatado;
            }            
        }
        public bool SubDescricaoVisibilidade => !string.IsNullOrEmpty(SubDescricao);

        /// <summary>
        /// Ignored fields are not persisted. After a row is loaded, LimiteFotosView is 0 until set,
        /// and ListaFotosView treats 0 as 3.
        /// </summary>
        [SQLite.Ignore]
        public Resposta RespostaTempPergunta { get; set; }
        [SQLite.Ignore]
        public int LimiteFotosView { get; set; }

        [SQLite.Ignore]
        public long CodigoCheckList { get; set; }

        public bool ShowBotaoCarregarFotos
        {
            get
            {
                if (UtilAmbiente.Ambiente.PermitidoLimiteFotoQuestionario)
                {
                    // True only when the flag is on, there are more than 3 photos and the limit is
                    // exactly 3. For example, 5 photos with limit 3 gives true; 3 photos, or a
                    // limit of 5, gives false. Each read re-queries the service through
                    // ListaFotos.
                    if (ListaFotos.Count <= 3 || LimiteFotosView != 3)
                        return false;
                    return true;
                }
                return false;
            }
        }

        public List<AppImagem> ListaFotos
        {
            get
            {
                // Without a temporary answer there is nothing to query, so an empty list is
                // returned with no service call.
                if (RespostaTempPergunta == null)
                    return new List<AppImagem>();

                if (TipoResposta == (int)Enumeradores.TipoResposta.Foto)
                {
                    var respostas = ServicoDeChecklist.ObtenhaServico().ObtenhaFotosDaPergunta(RespostaTempPergunta.CodigoTarefaInterno, RespostaTempPergunta.CodigoCheckList, Codigo, RespostaTempPergunta.Id);
                    var listaFotos = new List<AppImagem>();

                    // Photos marked Excluida are left out.
                    var respostasValidas = respostas.Where(x => !x.Excluida);

                    foreach (var resp in respostasValidas)
                    {                        
                        var foto = new AppImagem
                        {
                            ImagemOrigem = resp,
                            CaminhoFull = resp.PathFoto,
                            CaminhoThumb = resp.PathFotoThumb,
                            Url = resp.DescricaoResposta, 
                            UrlThumb = UtilString.GeraUrlThumb(resp),
                            Legenda = resp.Observacao,
                            Sync = resp.Sync,
                            Data = resp.Data,
                        };
                        
                        // The displayed image prefers the local thumbnail path, then the generated
                        // thumbnail URL, then the full URL held in DescricaoResposta.
                        if (!string.IsNullOrEmpty(foto.CaminhoThumb))
                            foto.UrlImage = foto.CaminhoThumb;
                        else if (string.IsNullOrEmpty(foto.CaminhoThumb) && !string.IsNullOrEmpty(foto.UrlThumb))
                            foto.UrlImage = foto.UrlThumb;
                        else
                            foto.UrlImage = foto.Url;

                        listaFotos.Add(foto);
                    }
                    return listaFotos;
                }
                return new List<AppImagem>();
            }
        }

        public List<AppImagem> ListaFotosView
        {
            get
            {
                if (UtilAmbiente.Ambiente.PermitidoLimiteFotoQuestionario)
                {
                    // A limit of 0 is replaced by 3 and written back to the property. With 5
                    // photos and limit 3, the first 3 are returned.
                    LimiteFotosView = LimiteFotosView == 0 ? 3 : LimiteFotosView;
                    return ListaFotos.Take(LimiteFotosView).ToList();
                }
                // With the flag off there is no limit, and every non-excluded photo is returned.
                return ListaFotos;
            }
        }

        /// <summary>
        /// Retorna a descrição do tipo de item utilizado na resposta.
        /// </summary>
        public string PerguntaTipoItemFormatado => RespostaTempPergunta == null ? string.Empty : UtilString.ObtenhaRespostaItensQuestionario(RespostaTempPergunta.DescricaoResposta);
    }
}
