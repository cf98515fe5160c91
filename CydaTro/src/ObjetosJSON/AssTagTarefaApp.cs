/*
 * Holds a tag-to-task association, with the user code and date of the association.
 */
using System;

namespace CydaTro.ObjetosJSON
{
    public class AssTagTarefaApp
    {
        /// <summary>
        /// This is the only constructor, so every instance needs all four values up front.
        /// </summary>
        public AssTagTarefaApp(long CodigoTag, long CodigoTarefa, long CodigoUser, DateTime Data)
        {
            this.CodigoTag = CodigoTag;
            this.CodigoTarefa = CodigoTarefa;
            this.CodigoUser = CodigoUser;
            this.Data = Data;
        }

        public long CodigoTag { get; set; }
        public long CodigoTarefa { get; set; }
        public long CodigoUser { get; set; }
        public DateTime Data { get; set; }
    }
}
