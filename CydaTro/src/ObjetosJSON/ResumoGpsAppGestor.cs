/*
 * Summarizes one user's last GPS state and task counts for a manager view, filled from JSON, and
 * adds derived display values. NomeUserFormatado and the icon names depend on the logged-in user
 * and on the connection state. Usuario loads the full user record on first read and caches it in
 * _Usuario.
 */
using CydaTro.Objetos;
using CydaTro.Servicos;
using Newtonsoft.Json;
using System;
using System.Linq;

namespace CydaTro.ObjetosJSON
{
    public class ResumoGpsAppGestor
    {
        /// <summary>
        /// Cache for Usuario; a null result from the lookup is not cached, so the lookup is retried
        /// on the next read.
        /// </summary>
        private Usuario _Usuario;

        #region PROPRIEDADES JSON

        public long CodigoUser { get; set; }

        public string NomeUser { get; set; }

        public int Bateria { get; set; }

        public int Precisao { get; set; }

        public string Endereco { get; set; }

        public bool Online { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public DateTime DataInfo { get; set; }

        public int QuantidadeTarefas { get; set; }

        public int QuantidadeCheckins { get; set; }

        public int QuantidadeEmAberto { get; set; }

        public int QuantidadePausa { get; set; }

        public int QuantideFimSemPendencia { get; set; }

        public int QuantideFimComPendencia { get; set; }

        public int QuantidadeEmDeslocamento { get; set; }

        public int StatusGps { get; set; }

        #endregion


        #region PROPRIEDADE EXTERNAS

        public string NomeUserFormatado
        {
            get
            {
                // Requires UtilAmbiente.UserLogado to be set.
                if (CodigoUser == UtilAmbiente.UserLogado.Codigo)
                    return "Você";
                else
                    return NomeUser;
            }
        }

        public Usuario Usuario
        {
            get
            {
                if (_Usuario == null)
                    _Usuario = ServicoDeUsuario.ObtenhaServico().ObtenhaUsuario(CodigoUser);

                return _Usuario;
            }
        }

        public string NomeIconeToAndroid
        {
            get
            {

                // Takes the first character of NomeUser, lowercased and stripped of accents; an
                // empty name gives the character '\0', and a null name throws.
                string Nome = UtilString.RemovaAcento(NomeUser.FirstOrDefault().ToString().ToLower());
                string isOn = Online ? "on" : "off";
                // The _gps suffix appears only when the user is online and StatusGps is not
                // OperacaoGps.AltaPrecisao. Example: NomeUser "Ana", online with another status,
                // gives "a_on_gps"; offline gives "a_off".
                string Gps = (Online && StatusGps != (int)Enumeradores.OperacaoGps.AltaPrecisao) ? "_gps" : "";

                return (Nome + "_" + isOn + Gps).Trim();
            }
        }


        public string NomeIconeToIOS
        {
            get
            {
                // Appends .png to the Android name, giving for example "a_on_gps.png".
                return NomeIconeToAndroid + ".png";
            }
        }
        #endregion
    }
}
