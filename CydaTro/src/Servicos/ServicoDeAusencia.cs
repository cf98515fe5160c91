/*
 * Keeps one shared instance that passes absence reasons, absences and their attachments to a
 * static mapper, and loads absence types from the server through WebServiceTarefa. The mapper is
 * created only when Instancia is first read, so Instancia must be read before any other member is
 * used. SalveAusenciaAsync links the pieces: it saves the absence, puts the returned internal code
 * on it, then saves each attachment under that code.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CydaTro.Objetos;
using CydaTro.Mapeadores;
using CydaTro.WebServiceSoap;

namespace CydaTro.Servicos
{
    public class ServicoDeAusencia
    {
        private static ServicoDeAusencia _instancia;
        /// <summary>
        /// Static, so it is shared by every instance, but it is assigned only together with
        /// _instancia in the getter below.
        /// </summary>
        private static MapeadorDeAusencia Mapeador { get; set; }

        public static ServicoDeAusencia Instancia
        {
            get
            {
                // Both the instance and the mapper are created on the first read. Later reads
                // return the same object.
                if (_instancia == null)
                {
                    _instancia = new ServicoDeAusencia();
                    Mapeador = new MapeadorDeAusencia();
                }
                return _instancia;
            }
        }

        public void SalveTiposDeAusencia(List<MotivoAusencia> lista)
        {
            Mapeador.SalveTiposDeAusencia(lista);
        }

        public MotivoAusencia ObtenhaTipoAusencia(Guid idMotivo)
        {
            return Mapeador.ObtenhaTipoAusencia(idMotivo);
        }

        public List<MotivoAusencia> ObtenhaTiposDeAusencia(string FiltroDesc = "")
        {
            return Mapeador.ObtenhaTiposDeAusencia(FiltroDesc);
        }

        public async Task<bool> ObtenhaTiposDeAusenciaServer(TimeSpan Timeout)
        {
            // The timeout is passed through unchanged, and the web call's bool is returned as is.
            var resultado = await WebServiceTarefa.CarregueTiposDeAusencia(Timeout);

            return resultado;
        }

        public async Task<bool> SalveAusenciaAsync(AusenciaTarefa ausencia, List<AnexoAusenciaTarefa> listaAnexos = null)
        {
            try
            {
                bool retorno = false;
                var codigoInterno = Mapeador.SalveAusencia(ausencia);
                // A null code means the absence was not saved. The method then returns false and
                // saves no attachments.
                if (codigoInterno != null)
                {
                    ausencia.CodigoInterno = codigoInterno.Value;
                    retorno = true;
                    if (listaAnexos != null && listaAnexos.Count > 0)
                    {
                        foreach (AnexoAusenciaTarefa anexo in listaAnexos)
                        {
                            // Each attachment gets the new absence's code before it is saved. A
                            // null or empty list skips this loop.
                            anexo.CodigoInternoAusencia = ausencia.CodigoInterno;
                            this.SalveAnexoAusencia(anexo);
                        }
                    }
                }
                return retorno;
            }
            catch (Exception ex)
            {
                // An exception thrown by an attachment save also ends up here and returns false,
                // even though the absence was already stored.
                UtilExcessao.TrateExcessao(ex, false);
                return false;
            }
        }

        public List<AusenciaTarefa> ObtenhaAusenciasTarefa(int codigoInternoTarefa)
        {
            return Mapeador.ObtenhaAusenciasTarefa(codigoInternoTarefa);
        }

        public void SalveAnexoAusencia(AnexoAusenciaTarefa Anexo)
        {
            Mapeador.SalveAnexoAusencia(Anexo);
        }

        public void AtualizeUrlAnexo(int CodigoInterno, string Url)
        {
            Mapeador.AtualizeUrlAnexo(CodigoInterno, Url);
        }

        public void AtualizeAusenciaSalvaNoServidor(int codigoInternoAusencia, Guid idAusencia)
        {
            Mapeador.AtualizeAusenciaSalvaNoServidor(codigoInternoAusencia, idAusencia);
        }

        public List<AnexoAusenciaTarefa> ObtenhaAnexosAusencia(int codigoInternoAusencia)
        {
            return Mapeador.ObtenhaAnexosAusencia(codigoInternoAusencia);
        }

        public AnexoAusenciaTarefa ObtenhaAnexo(int codigoAnexo)
        {
            return Mapeador.ObtenhaAnexo(codigoAnexo);
        }

        public void AtualizeAnexoExcluido(int codigoInternoAnexo)
        {
            Mapeador.AtualizeAnexoExcluido(codigoInternoAnexo);
        }

        public void ExcluaAnexo(int CodigoInterno)
        {
            Mapeador.ExcluaAnexo(CodigoInterno);
        }

        public List<AusenciaTarefa> GetAusenciasNaoSync()
        {
            return Mapeador.GetAusenciasNaoSync();
        }

    }
}
