/*
 * Row in tbAssociacaoTagTarefa linking a tag to a task by both the cloud task code and the local
 * one, together with the user and date of the link. Sync defaults to true in the constructor, and
 * Excluida marks a removed link.
 */
using CydaTro.ParametrosWs;
using SQLite;
using System;

namespace CydaTro.Objetos
{
    [Table("tbAssociacaoTagTarefa")]
    public class AssociacaoTagTarefa
    {
        public AssociacaoTagTarefa(long CodigoTag, long CodigoTarefa, int CodigoInternoTarefa,  long CodigoUser, DateTime Data, bool Sync = true)
        {
            this.CodigoTag = CodigoTag;
            this.CodigoTarefa = CodigoTarefa;
            this.CodigoInternoTarefa = CodigoInternoTarefa;
            this.CodigoUser = CodigoUser;
            this.Data = Data;
            this.Sync = Sync;
        }

        public AssociacaoTagTarefa()
        {

        }



        public long CodigoTag { get; set; }
        public long CodigoTarefa { get; set; }
        public int CodigoInternoTarefa { get; set; }
        public long CodigoUser { get; set; }
        public DateTime Data { get; set; }
        public bool Sync { get; set; }
        public bool Excluida { get; set; }


        /// <summary>
        /// True when the logged-in user made this link.
        /// </summary>
        public bool ehMinhaTag
        {
            get
            {
                return CodigoUser.Equals(UtilAmbiente.UserLogado.Codigo);
            }
        }

        /// <summary>
        /// Only the tag, the cloud task code and the date go to the service; the internal task code
        /// and the user stay local.
        /// </summary>
        public ParamWsAddTagTarefa ToParamWsAddTagTarefa()
        {
            return new ParamWsAddTagTarefa
            {
                CodigoTag = this.CodigoTag,
                CodigoTarefa = this.CodigoTarefa,
                Data = UtilData.DateToDateApi(this.Data)
            };
        }
    }
}
