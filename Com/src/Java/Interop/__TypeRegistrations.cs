/*
 * Registers no Java package mappings with the type manager, because both arrays passed are empty.
 */
using System;
using System.Linq;
using Android.Runtime;

namespace Java.Interop {
	internal class __TypeRegistrations {
		public static void RegisterPackages ()
		{
			global::Java.Interop.TypeManager.RegisterPackages (
					new string[]{},
					new global::System.Converter <string, global::System.Type> [] {
					}
			);
		}
		static global::System.Type Lookup (string[] mappings, string javaType)
		{
			// Returns null when no mapping exists for the Java type; otherwise Type.GetType
			// resolves the mapped name.
			var t = global::Java.Interop.TypeManager.LookupTypeMapping (mappings, javaType);
			if (t == null)
				return null;
			return global::System.Type.GetType (t);
		}
	}

}
