/*
 * Records an email sent for a task, as received from the server, and turns it into a
 * RegistroEmailTarefa.
 */
using CydaTro.Objetos;
using CydaTro.Servicos;
using System;

namespace CydaTro.ObjetosJSON
{
    public class RegistroEmailApp
    {
        public long CodigoTarefa { get; set; }

        public long CodigoUser { get; set; }

        public string Destinatario { get; set; }

        public DateTime Data { get; set; }

        public RegistroEmailTarefa ToRegistroEmailTarefa()
        {
            // Looks up the local task to link its CodigoInterno; if none is found, the link is 0.
            // This calls the task service, so the conversion does more than copy fields.
            Tarefa Tarefa = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(this.CodigoTarefa, "");

            return new RegistroEmailTarefa(
                    CodigoTarefa: this.CodigoTarefa,
                    CodigoTarefaApp: Tarefa?.CodigoInterno ?? 0,
                    Destinatarios: Destinatario,
                    Data: Data,
                    Sync: true,
                    CodigoUserEnvio: this.CodigoUser
                );
        }
    }
}
