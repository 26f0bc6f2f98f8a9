/*
 * Registers no Java package mappings, since both arrays are empty. Lookup maps a Java type name to
 * a .NET Type through a mapping list, or returns null.
 */
using System;
using Android.Runtime;

namespace Java.Interop {
	class __TypeRegistrations {
		public static void RegisterPackages ()
		{
			TypeManager.RegisterPackages (
					new string[] {  },
					new Converter <string, Type>[] {  }
			);
		}

		static Type Lookup (string[] mappings, string javaType)
		{
			var t = TypeManager.LookupTypeMapping (mappings, javaType);
			return t == null ? null : Type.GetType (t);
		}
	}
}
