/*
 * Builds an execution-list row from a Tarefa: a formatted date, a "Tarefa #" label, and the
 * client's name or, failing that, the task's formatted address. The client is looked up once,
 * synchronously, in the constructor.
 */
using QuaroTro.Telas.ViewModels;
using CydaTro.Objetos;
using System;
using QuaroTro.Util;

namespace QuaroTro.Telas.Models
{
    public class CelulaTarefaExecucaoViewModel : BaseViewModel
    {
        private Tarefa _tarefa;
        private string _data;
        private string _codTarefa;
        private string _cliente;

        public CelulaTarefaExecucaoViewModel(Tarefa tarefa)
        {
            // A null task is rejected with ArgumentException before any field is set.
            if (tarefa == null)
                throw new ArgumentException("A tarefa não pode ser nula", nameof(tarefa));

            this.Tarefa = tarefa;

            this.Data = tarefa.DataDaTarefa.FormataData(true, true);
            // For example, CodigoTarefa 42 gives "Tarefa #42".
            this.CodTarefa = $"Tarefa #{tarefa.CodigoTarefa}";

            var cliente = CydaTro.Servicos.ServicoDeCliente.ObtenhaServico().ObtenhaCliente(tarefa.CodigoCliente);
            // If the client service returns no client, the row shows the task address instead.
            this.Cliente = cliente != null ? cliente.Nome : this.Tarefa.EnderecoFormatado;
        }

        public Tarefa Tarefa
        {
            get { return _tarefa; }
            set { this.SetProperty(ref _tarefa, value); }
        }

        public string Data
        {
            get { return _data; }
            set { this.SetProperty(ref _data, value); }
        }

        public string CodTarefa
        {
            get { return _codTarefa; }
            set { this.SetProperty(ref _codTarefa, value); }
        }

        public string Cliente
        {
            get { return _cliente; }
            set { this.SetProperty(ref _cliente, value); }
        }
    }
}
