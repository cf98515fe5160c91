/*
 * Contract for screen view models that hold a navigation bar model; the post-construction and
 * reload hooks have empty default bodies that implementers may replace.
 */
using System;
using System.Threading.Tasks;
using QuaroTro.Util;

namespace QuaroTro.Telas.ViewModels.Interfaces
{
    public interface INavegacaoView
    {
        NavegacaoViewModel Navegacao { get; set; }

        void PosConstrutor()
        {

        }

        async Task PosConstrutorAsync()
        {
            await Task.CompletedTask;
        }

        void Reload(Enumeradores.Reload r, object o)
        {

        }

    }
}
