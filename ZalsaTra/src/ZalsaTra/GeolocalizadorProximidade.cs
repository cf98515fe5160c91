/*
 * Registers Android proximity alerts for tasks so the app learns when the device nears one. A
 * lazily created single instance registers the receiver and subscribes to the event hub. Start
 * walks the tasks to process and calls Monitore for each one that watches check-in or check-out
 * proximity. Start runs again at midnight, and again whenever a task due today is created or
 * changed.
 */
using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;

using AndroidX.LocalBroadcastManager.Content;

using CydaTro.Objetos;
using CydaTro.Servicos;

using Xamarin.Essentials;
using Xamarin.Forms;

using System;
using System.Collections.Generic;

namespace ZalsaTra
{
    public class GeolocalizadorProximidade
    {
        const PendingIntentFlags PermiteIntentImplicitoInseguro = (PendingIntentFlags)0x01000000;

        static GeolocalizadorProximidade _Instancia = null;

        LocationManager _Location = null;

        public GeolocalizadorProximidade()
        {
            GeoLocalizadorProximidadeReceiver Receiver = new GeoLocalizadorProximidadeReceiver();
            IntentFilter filter = new IntentFilter("entering");
            LocalBroadcastManager.GetInstance(UtilApp.Contexto).RegisterReceiver(Receiver, filter);

            // Removing before adding keeps this instance from holding the same handler twice.
            CentralDeEventos.OnAlteracao -= CentralDeEventos_OnAlteracao;
            CentralDeEventos.OnAlteracao += CentralDeEventos_OnAlteracao;

            CentralDeEventos.OnCargaHoraria -= CentralDeEventos_OnCargaHoraria;
            CentralDeEventos.OnCargaHoraria += CentralDeEventos_OnCargaHoraria;
        }

        private void CentralDeEventos_OnCargaHoraria(Enumeradores.CargaHoraria Carga)
        {
            if(Carga == Enumeradores.CargaHoraria.MeiaNoite)
            {
                Start();
            }
        }

        private void CentralDeEventos_OnAlteracao(Enumeradores.Alteracao Alteracao, long Chave, long Valor, Enumeradores.TipoAlteracao Tipo, object Objeto)
        {
            // Deletions are skipped, and a task that is missing or not due today leaves the alerts
            // as they are.
            if(Alteracao == Enumeradores.Alteracao.Tarefas && Tipo != Enumeradores.TipoAlteracao.Exclusao) 
            {
                Tarefa tarefa = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(Chave);

                if(tarefa?.TarefaEhHoje ?? false)
                {
                    Start();
                }
            }
        }

        public static GeolocalizadorProximidade Instancia
        {
            get
            {
                if (_Instancia == null)
                {
                    _Instancia = new GeolocalizadorProximidade();
                }
                return _Instancia;
            }
        }
        /// <summary>
        /// The location service is looked up on first use and then cached.
        /// </summary>
        LocationManager Location => _Location ?? (_Location = (LocationManager)UtilApp.Contexto.GetSystemService(Context.LocationService));

        public void Start()
        {
            try
            {
                List<Tarefa> LstTarefas = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefasProcessamento();

                foreach (Tarefa tarefa in LstTarefas)
                {
                    if (tarefa.MonitoraProximidadeCheckin || tarefa.MonitoraProximidadeCheckout)
                    {
                        Monitore(tarefa);
                    }
                }
            }
            catch(Exception)
            {

            }
        }

        private void Monitore(Tarefa tarefa)
        {
            // The action is the same one used in the constructor's filter, and the package limits
            // the broadcast to this app.
            Intent intent = new Intent("entering");
            intent.SetPackage(UtilApp.Contexto.PackageName);

            // The receiver reads this key back to load the task.
            intent.PutExtra("key", tarefa.CodigoInterno);

            // The alert lasts until UtilData.HojeFim, so if that is six hours away the value is
            // 21,600,000 ms.
            double Milisegundos = UtilData.HojeFim.Subtract(DateTime.Now).TotalMilliseconds;
            PendingIntent PI = Build.VERSION.SdkInt >= BuildVersionCodes.S ? PendingIntent.GetBroadcast(UtilApp.Contexto, (int)tarefa.CodigoInterno, intent, PendingIntentFlags.Mutable) : Android.App.PendingIntent.GetBroadcast(UtilApp.Contexto, (int)tarefa.CodigoInterno, intent, PendingIntentFlags.UpdateCurrent);
            // 350 is the radius in metres, and the task code serves as the request code, so each
            // task gets its own PendingIntent.
            Location.AddProximityAlert(tarefa.Latitude, tarefa.Longitude, 350, Convert.ToInt64(Milisegundos), PI);
        }
    }
}
