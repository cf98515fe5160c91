/*
 * Passes mobile notification requests to the Android helpers: a NotificacaoMobile object is
 * scheduled through UtilAlarme, while the text overloads post at once through the Notificador
 * singleton.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using QuaroTro.Controladores;
using QuaroTro.Droid;
using QuaroTro.Droid.ObjetosAndroid;
using CydaTro.Extensoes;
using CydaTro.Objetos;

namespace QuaroTro.Droid.Controladores
{
    public class ControladorDeNotificacaoMobile : IControladorDeNotificacaoMobile
    {
        public void Notifique(NotificacaoMobile N)
        {
            UtilAlarme.ConfigureAlarmeNotificacaoMobile(N);
        }

        public void Notifique(string Titulo, string Texto)
        {
            Notificador.Instancia.Notifique(Titulo, Texto, 0, "");
        }

        public void NotifiqueExemplo()
        {
            // Takes the same immediate path as Notifique(Titulo, Texto), with fixed title and
            // text.
            Notificador.Instancia.Notifique("Velnevia Tecnologia", "Exemplo de notificação", 0, "");
        }
    }
}
