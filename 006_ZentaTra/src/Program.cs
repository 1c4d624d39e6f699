/*
 * Hooks assembly resolution before starting ZentaTra.App.Main, so that dependencies the runtime
 * cannot find on disk are loaded from resources embedded in the executing assembly. The hook must
 * be attached first, because any type the app touches may set off a lookup.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Windows.Markup;
using System.Windows.Annotations.Storage;
using System.Windows.Controls.Primitives;
using System.Windows.Annotations;
using System.Speech.Synthesis;
using Microsoft.Surface.Presentation.Controls;

public class Program
{
    private const string Unique = "ZentaTraViewer";
    [STAThread]
    public static void Main()
    {
        AppDomain.CurrentDomain.AssemblyResolve += OnResolveAssembly;
        ZentaTra.App.Main();
    }
    private static Assembly OnResolveAssembly(object sender, ResolveEventArgs args)
    {
        Assembly executingAssembly = Assembly.GetExecutingAssembly();
        AssemblyName assemblyName = new AssemblyName(args.Name);

          var path = assemblyName.Name + ".dll";
          // For a non-invariant culture the resource key gets a culture folder prefix: a request
          // for "Foo" with culture nl looks for "nl\Foo.dll".
          if (!assemblyName.CultureInfo.Equals(System.Globalization.CultureInfo.InvariantCulture)) path = String.Format(@"{0}\{1}", assemblyName.CultureInfo, path);

          using (System.IO.Stream stream = executingAssembly.GetManifestResourceStream(path))
          {
            // Returning null tells the runtime that this handler has no match.
            if (stream == null) return null;

            var assemblyRawBytes = new byte[stream.Length];
            stream.Read(assemblyRawBytes, 0, assemblyRawBytes.Length);
            return Assembly.Load(assemblyRawBytes);
          }
    }
}
