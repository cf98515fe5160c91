namespace Xamarin.CommunityToolkit.Initializer
{
    internal sealed class XCTInitCaller // The class is set to internal
    {
        /// <summary>
        /// Calls XCT.Init for the Community Toolkit.
        /// </summary>
        public void CallInit()
            => Xamarin.CommunityToolkit.Helpers.XCT.Init();
    }
}
