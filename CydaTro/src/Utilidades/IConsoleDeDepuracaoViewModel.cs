/*
 * Contract with an awaitable Adicionar that takes a string, and a synchronous Limpar.
 */
using System.Threading.Tasks;

namespace CydaTro.Utilidades
{
    public interface IConsoleDeDepuracaoViewModel
    {
        Task Adicionar(string info);
        void Limpar();
    }
}
