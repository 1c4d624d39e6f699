/*
 * Turns a script file into a callable counter function: the file text is compiled in memory with
 * the C# CodeDom provider, and the public method F of a type named Calc in the resulting assembly
 * is returned.
 */
using System.CodeDom.Compiler;
using System.Reflection;

namespace Obraro
{
    public class TellerFunctie
    {
        public static MethodInfo Create(string filePad)
        {
            MethodInfo result = null;
            string script = GetClassCode(filePad);
            CompilerResults results = CompileScript(script);
            // Compile errors, a missing Calc type or a missing F all give null; a missing or
            // unreadable file gives empty source, which has no Calc type.
            if (!results.Errors.HasErrors)
            {
                Assembly assembly = results.CompiledAssembly;
                System.Type calcType = assembly.GetType("Calc");
                if (calcType != null)
                {
                    result = calcType.GetMethod("F");
                }
            }
            return result;
        }

        static CompilerResults CompileScript(string source)
        {
            var param = new CompilerParameters();
            param.GenerateExecutable = false;
            param.GenerateInMemory = true;
            param.IncludeDebugInformation = false;
            var provider = CodeDomProvider.CreateProvider("CSharp");
            return provider.CompileAssemblyFromSource(param, source);
        }

        private static string GetClassCode(string filePad)
        {
            string result = string.Empty;
            try
            {
                if (ObraroFile.Exists(filePad))
                {
                    result = ObraroFile.ReadAllText(filePad);
                }
            }
            catch
            {
                result = string.Empty;
            }
            return result;
        }
    }
}
