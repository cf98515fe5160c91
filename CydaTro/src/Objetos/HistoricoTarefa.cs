/*
 * SQLite row for tbHistoricoTarefa that stores the task as JSON in TarefaJson, alongside user,
 * client and equipment codes. The Task, TarefaApp and Tarefa properties deserialize that JSON
 * again on every read, so each read returns a new object.
 */
using System;
using Newtonsoft.Json;
using SQLite;
using CydaTro.Servicos;
using static CydaTro.Servicos.ServicoDeTarefa;
using static Enumeradores;

using TarefaApp = CydaTro.ObjetosJSON.TarefaApp;
using CydaTro.ObjetosJSON;
namespace CydaTro.Objetos
{
    [Table("tbHistoricoTarefa")]
    public class HistoricoTarefa
    {
        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int CodigoInterno { get; set; }
        public long CodigoTarefa { get; set; }
        public DateTime DataTarefa { get; set; }
        public long CodigoUser { get; set; }
        public string NomeUser { get; set; }

        public string NomeUserFormatado
        {
            get
            {
                // Reads UtilAmbiente.UserLogado on every call and shows "Você" when the row
                // belongs to the logged-in user.
                return CodigoUser == UtilAmbiente.UserLogado.Codigo ? "Você" : NomeUser;
            }
        }
        public string NomeCliente { get; set; }

        public string CodigoFormatado
        {
            get { return $"Tarefa #{CodigoTarefa}"; }

        }
        public long CodigoCliente { get; set; }
        public string TarefaJson { get; set; }
        public int FiltroStatus { get; set; }

        public TarefaApp Task
        {
            get
            {
                // Calls Json.NET directly, whereas TarefaApp goes through
                // TarefaApp.JsonToTarefaApp and returns null for null or empty JSON.
                return JsonConvert.DeserializeObject<TarefaApp>(TarefaJson);
            }
            
        }
        public long CodigoEquipamento { get; set; }


        /// <summary>
        /// Fetches a fresh row by CodigoTarefa from the task service and leaves this instance
        /// unchanged.
        /// </summary>
        public HistoricoTarefa Reload()
        {
            return ServicoDeTarefa.ObtenhaServico().ObtenhaHistoricoClienteByTarefa(CodigoTarefa);
        }

        /// <summary>
        /// With Finalizacao at 0 and a valid DataCheckIn the result is 2. Any nonzero Finalizacao
        /// gives 3 whatever the check-in. With Finalizacao at 0 and an invalid check-in date the
        /// result is 4.
        /// </summary>
        public static int ObtenhaFiltro(TarefaApp T)
        {
            if (T.Finalizacao == 0 && UtilData.DataEhValida(T.DataCheckIn))
                return 2;
            else if (T.Finalizacao != 0)
                return 3;
            else
                return 4;
        }

        public TarefaApp TarefaApp
        {
            get
            {
                if (String.IsNullOrEmpty(TarefaJson) == false)
                    return TarefaApp.JsonToTarefaApp(TarefaJson);
                else
                    return null;
            }
        }

        public Tarefa Tarefa
        {
            get
            {
               // Converts the freshly deserialized TarefaApp through ToTarefa on every read.
               return this.TarefaApp.ToTarefa();
            }
        }
    }
}
