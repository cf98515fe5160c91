// Stand-in for the phone: starts the app as Android would and shows its screen as text.
namespace Aparelho
{
    public static class Program
    {
        public static void Main(string[] args)
        {
        }
    }
}
