/*
 * Wraps a list of Place entries read from a JSON object's Items array.
 */
using System.Collections.Generic;

namespace CydaTro.ObjetosJSON
{
    public class ListPlace
    {
        public List<Place> Items { get; set; }
    }
}
