// Stands in for Rg.Plugins.Popup (Services.PopupNavigation, Contracts.IPopupNavigation, Exceptions): the popup stack.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Pacotes;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Exceptions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page);
        Task RemovePageAsync(PopupPage page);
        Task PopAllAsync();
    }
}

namespace Rg.Plugins.Popup.Exceptions
{
    public class RGPageInvalidException : InvalidOperationException
    {
        public RGPageInvalidException(string message) : base(message)
        {
        }
    }

    public class RGPopupStackInvalidException : InvalidOperationException
    {
        public RGPopupStackInvalidException(string message) : base(message)
        {
        }
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PilhaDePopups();

        /// <summary>Pages go on and off on the UI loop, shown over the app's main page as the package does.</summary>
        sealed class PilhaDePopups : IPopupNavigation
        {
            readonly List<PopupPage> pilha = new List<PopupPage>();

            public IReadOnlyList<PopupPage> PopupStack
            {
                get { lock (pilha) return pilha.ToArray(); }
            }

            public Task PushAsync(PopupPage page)
            {
                return Device.InvokeOnMainThreadAsync(() =>
                {
                    lock (pilha)
                    {
                        if (pilha.Contains(page))
                            throw new RGPageInvalidException("A página já está na pilha de popups");
                        pilha.Add(page);
                    }
                    page.Parent = Application.Current?.MainPage;
                    page.SendAppearing();
                    Telefone.Notifique();
                });
            }

            public Task RemovePageAsync(PopupPage page)
            {
                return Device.InvokeOnMainThreadAsync(() => Retire(page));
            }

            public Task PopAllAsync()
            {
                return Device.InvokeOnMainThreadAsync(() =>
                {
                    var paginas = PopupStack;
                    if (paginas.Count == 0)
                        throw new RGPopupStackInvalidException("Não há popup na pilha");
                    for (int i = paginas.Count - 1; i >= 0; i--)
                        Retire(paginas[i]);
                });
            }

            void Retire(PopupPage page)
            {
                lock (pilha)
                {
                    if (!pilha.Remove(page))
                        throw new RGPopupStackInvalidException("A página não está na pilha de popups");
                }
                page.SendDisappearing();
                page.Parent = null;
                Telefone.Notifique();
            }
        }
    }
}
