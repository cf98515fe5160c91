using CydaTro.Mapeadores;
using CydaTro.Objetos;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CydaTro.Servicos
{
	public class ServicoDeTag
	{
        private MapeadorDeTag Mapeador { get; set; }

       /// <summary>
       /// Every call returns a new instance, so no mapper is shared between the services it hands
       /// out.
       /// </summary>
       public static ServicoDeTag ObtenhaServico()
        {
            return new ServicoDeTag();
        }

        public void SalveTagsFromServer(List<Tag> Tags)
        {
            ObtenhaMapeador().SalveTagsFromServer(Tags);
        }

        public Tag ObtenhaTag(long Codigo)
        {
            return ObtenhaMapeador().ObtenhaTag(Codigo);
        }

        /// <summary>
        /// An empty description is the default filter.
        /// </summary>
        public List<Tag> ObtenhaTagsEscolha(string Descricao = "")
        {
            return ObtenhaMapeador().ObtenhaTagsEscolha(Descricao);
        }

        public void DeleteTag(long CodigoTag)
        {
            ObtenhaMapeador().DeleteTag(CodigoTag);
        }

        public void AtualizeTag(long Codigo, string Descricao)
        {
            ObtenhaMapeador().AtualizeTag(new Tag(Codigo, Descricao));
        }
                
        public void TrateNovaTag(long Codigo, string Descricao)
        {
            ObtenhaMapeador().SalveNovaTag(new Tag(Codigo, Descricao));
        }
        public async Task<bool> DownloadListaTagFromServer()
        {
            // The flag picks the transport: REST when on-premise, SOAP otherwise; both report
            // success as a bool.
            if (UtilAmbiente.ehOnPremise)
                return await CydaTro.WebserviceRest.WebServiceTag.CarregueTagsAsync();
            else
                return await CydaTro.WebServiceSoap.WebServiceTag.CarregueTags();
        }

        public MapeadorDeTag ObtenhaMapeador()
        {
            // The mapper is created on first use and then reused by this instance; the check is
            // not locked, so two threads calling at once may each build one.
            if (Mapeador == null)
                Mapeador = new MapeadorDeTag();
            return Mapeador;
        }
    }
}
