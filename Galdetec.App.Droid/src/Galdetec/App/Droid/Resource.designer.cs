namespace Galdetec.App.Droid
{
	
	
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.0.0.73")]
	public partial class Resource
	{
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public partial class Boolean
		{
			// aapt resource value: 0x7f040000
			public const int isTablet = 2130968576;
			
			private Boolean()
			{
			}
		}
		
		public partial class Id
		{
			// aapt resource value: 0x7f090000
			public const int IcBack = 2131296256;
			
			// aapt resource value: 0x7f090001
			public const int IcLeft = 2131296257;
			
			// aapt resource value: 0x7f090002
			public const int ivLogo = 2131296258;
			
			// aapt resource value: 0x7f090003
			public const int lblTitle = 2131296259;
			
			// aapt resource value: 0x7f090004
			public const int list_textview = 2131296260;
			
			private Id()
			{
			}
		}
		
		public partial class Layout
		{
			// aapt resource value: 0x7f0c0000
			public const int app_bar_main_custom = 2131492864;
			
			// aapt resource value: 0x7f0c0001
			public const int app_bar_main_custom_bottom = 2131492865;
			
			// aapt resource value: 0x7f0c0002
			public const int list_row = 2131492866;
			
			private Layout()
			{
			}
		}
	}
}
