/*
 * Compiles a C# source file at runtime into an in-memory assembly and returns the GetMappings
 * method of its ControlFiller type. Create reads the file through GetClassCode and compiles it
 * with CompileScript. It returns null for an empty path, a missing file, compile errors or a
 * missing type.
 */
using System.CodeDom.Compiler;
using System.Reflection;
using System.Windows;

namespace Obraro
{
    public class XamlFillerFunctie
    {
        public static MethodInfo Create(string filePad)
        {
            MethodInfo methodeInf = null;
            if (filePad != string.Empty)
            {
                if (ObraroFile.Exists(filePad))
                {
                    string fillerClassCode = GetClassCode(filePad);
                    CompilerResults results = CompileScript(fillerClassCode);
                    if (!results.Errors.HasErrors)
                    {
                        Assembly assembly = results.CompiledAssembly;
                        // The type name has no namespace, so the class must be declared outside
                        // any namespace to be found.
                        System.Type fillerType = assembly.GetType("ControlFiller");
                        if (fillerType != null)
                        {
                            // Lookup by name alone finds only public methods, and it yields null
                            // when GetMappings is absent.
                            methodeInf = fillerType.GetMethod("GetMappings");
                        }
                    }
                    else
                    {
                        string dummy = results.Errors[0].ErrorText;
                    }
                }
            }

            return methodeInf;
        }

        private static CompilerResults CompileScript(string source)
        {
            CompilerParameters parms = new CompilerParameters();
            parms.GenerateExecutable = false;
            parms.GenerateInMemory = true;
            parms.IncludeDebugInformation = false;
            CodeDomProvider oDomProvider = CodeDomProvider.CreateProvider("CSharp");
            CompilerResults results = oDomProvider.CompileAssemblyFromSource(parms, source);
            return results;
        }


        private static string GetClassCode(string filePad)
        {
            string srcCode = string.Empty;
            // Any read failure gives empty source, which defines no ControlFiller type, so Create
            // then returns null.
            try
            {
                srcCode = ObraroFile.ReadAllText(filePad);
            }
            catch
            {
                srcCode = string.Empty;
            }
            return srcCode;
        }


    }
}
