// Not Unity API: the player's linking of a device's native plugins. Unity's Android player loads
// the game's "jni" plugin and its iOS player resolves "__Internal" in the app binary; here both
// names resolve, for every assembly whose components the engine creates, to the device stand-in
// that the build compiles from stubs/native (libnative.so, shipped beside this assembly).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	internal static class NativePlugins
	{
		private static readonly HashSet<Assembly> linked = new HashSet<Assembly>();

		internal static void Link(Assembly assembly)
		{
			lock (linked)
			{
				if (!linked.Add(assembly))
				{
					return;
				}
			}
			NativeLibrary.SetDllImportResolver(assembly, Resolve);
		}

		private static IntPtr Resolve(string name, Assembly assembly, DllImportSearchPath? searchPath)
		{
			if (name != "jni" && name != "__Internal")
			{
				return IntPtr.Zero;
			}
			return NativeLibrary.Load(Path.Combine(Path.GetDirectoryName(typeof(NativePlugins).Assembly.Location), "libnative.so"));
		}
	}
}
