/*
 * Holds a team with its description and member codes, and supplies list-cell texts and a
 * comma-separated member string.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CydaTro.ObjetosJSON
{
    public class EquipeApp
    {
        public long Codigo { get; set; }

        public string Descricao { get; set; }

        public List<int> Membros { get; set; }

        public string TituloCell
        {
            get { return UtilString.FormataNome(Descricao); }
        }

        public string SubTituloCell
        {
            get
            {
                // Any count of one or below returns the singular text, so an empty Membros list
                // also shows one collaborator. A null Membros list throws here.
                if (Membros.Count > 1)
                    return $"{Membros.Count} colaboradores";
                else
                    return "1 colaborador";
            }
        }

        /// <summary>
        /// Joins the member codes with commas and no spaces, so [3, 8, 12] gives "3,8,12" and an
        /// empty list gives "".
        /// </summary>
        public string ToFiltroIn()
        {
            return String.Join(",", Membros);
        }
    }
}
