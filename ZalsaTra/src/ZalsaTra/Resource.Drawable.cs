#pragma warning disable 1591

namespace ZalsaTra
{
	public partial class Resource
	{
		/// <summary>
		/// The drawable ids the code names (the generated designer that held them is not in the files).
		/// </summary>
		public partial class Drawable
		{
			public const int abc_edit_text_material = 0x7f080001;
			public const int ic_cancel = 0x7f080002;
			public const int icon_search = 0x7f080003;
			public const int logoahut_24dp = 0x7f080004;
			public const int logoahut_preto_24dp = 0x7f080005;
			public const int searchBorder = 0x7f080006;
			public const int Searchbar_Rounded = 0x7f080007;

			private Drawable()
			{
			}
		}
	}
}

namespace QuaroTro.Droid
{
	/// <summary>
	/// The QuaroTro.Droid half of the project names the same resource table.
	/// </summary>
	public partial class Resource : global::ZalsaTra.Resource
	{
	}
}
#pragma warning restore 1591
