// Stands in for Xamarin.CommunityToolkit (Helpers.XCT.Init). The package's Init only makes sure its assembly is
// kept and loaded; nothing else is used, so there is nothing to set up.
namespace Xamarin.CommunityToolkit.Helpers
{
    public static class XCT
    {
        public static void Init()
        {
        }
    }
}
