// Stand-in for the way a Unity WebGL build binds [DllImport("__Internal")] to the page's
// JavaScript: here "__Internal" loads the native stand-in built from stubs/native
// (libInternalStandIn.so, copied next to this assembly), which asks back for the persistent data path.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Loader;

namespace UnityEngine.StandIn
{
    internal static class InternalResolver
    {
        [return: MarshalAs(UnmanagedType.LPUTF8Str)]
        private delegate string DataPathProvider();

        private delegate void SetDataPathProvider(DataPathProvider provider);

        // Held here so that it lives as long as the native side may call it.
        private static readonly DataPathProvider Provider = () => Application.persistentDataPath;

        // Runs when the stand-in assembly first loads, before game code reaches "__Internal".
#pragma warning disable CA2255
        [ModuleInitializer]
#pragma warning restore CA2255
        internal static void Register()
        {
            AssemblyLoadContext.Default.ResolvingUnmanagedDll += Resolve;
        }

        private static IntPtr Resolve(Assembly assembly, string name)
        {
            if (name != "__Internal")
            {
                return IntPtr.Zero;
            }
            string folder = Path.GetDirectoryName(typeof(InternalResolver).Assembly.Location);
            IntPtr library = NativeLibrary.Load(Path.Combine(folder, "libInternalStandIn.so"));
            Marshal.GetDelegateForFunctionPointer<SetDataPathProvider>(
                NativeLibrary.GetExport(library, "StandInSetDataPathProvider"))(Provider);
            return library;
        }
    }
}
