/*
 * Holds one working-hours entry for a day: its start and end and the start and end of its break.
 * It is read from a JSON array and converted into the local CargaHoraria type.
 */
using CydaTro.Objetos;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace CydaTro.ObjetosJSON
{
    public class CargaHorariaApp
    {
        /// <summary>
        /// The IniIntervalo parameter is stored as InicioIntervalo. The other parameters map to
        /// properties of the same name.
        /// </summary>
        public CargaHorariaApp(long Codigo, int Dia, DateTime Inicio,
            DateTime Fim, DateTime IniIntervalo, DateTime FimIntervalo)
        {
            this.Codigo = Codigo;
            this.Dia = Dia;
            this.Inicio = Inicio;
            this.Fim = Fim;
            this.InicioIntervalo = IniIntervalo;
            this.FimIntervalo = FimIntervalo;
        }

        public CargaHorariaApp() { }

        public long Codigo { get; set; }

        public int Dia { get; set; }

        public DateTime Inicio { get; set; }

        public DateTime Fim { get; set; }

        public DateTime InicioIntervalo { get; set; }

        public DateTime FimIntervalo { get; set; }

        /// <summary>
        /// Expects a JSON array, not a single object, and returns the deserialized list.
        /// </summary>
        public static List<CargaHorariaApp> JsonToCargaHorariaApp(string Json)
        {
            return JsonConvert.DeserializeObject<List<CargaHorariaApp>>(Json);
        }

        /// <summary>
        /// Puts the logged-in user's code in the second argument, so UtilAmbiente.UserLogado must
        /// be set before this is called.
        /// </summary>
        public CargaHoraria ToCargaHoraria()
        {
            return new CargaHoraria(Codigo, UtilAmbiente.UserLogado.Codigo, Dia, Inicio, Fim, InicioIntervalo, FimIntervalo);
        }
    }
}
