/*
 * Data holder for a pending item: a title, the item as an untyped object, its code, a list of
 * int-and-text sub-item pairs and a visibility flag.
 */
using System;
using System.Collections.Generic;

namespace CydaTro.Objetos
{
    public class ItemNotSyncDetail
    {
        public string TituloItem { get; set; }
        public object ItemPendente { get; set; }
        public long CodigoObjeto { get; set; }
        public List<Tuple<int, String>> SubItensPendentes { get; set; }
        public bool VisibilidadeSubItens { get; set; }
    }
}
