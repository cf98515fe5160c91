/*
 * Gives an instance method that forwards to XCT.Init from the Xamarin Community Toolkit helpers.
 */
using System.Runtime.CompilerServices;
using Xamarin.CommunityToolkit.Helpers;

namespace Xamarin.CommunityToolkit.Initializer
{
#pragma warning disable SA1649 // File name must match first type name
	internal sealed class XCTInitCaller
#pragma warning restore SA1649 // File name must match first type name
	{
		public void CallInit() => XCT.Init();
	}
}
