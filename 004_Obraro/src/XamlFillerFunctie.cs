/*
 * Turns a C# script file into a callable method. The file text is compiled in memory and
 * reflection fetches the GetMappings method of its ControlFiller type. Create returns null when
 * the path is empty, the file does not exist or compilation reports errors. A read failure yields
 * empty source.
 */
using System.CodeDom.Compiler;
using System.Reflection;

namespace Obraro
{
    public class XamlFillerFunctie
    {
        public static MethodInfo Create(string filePad)
        {
            MethodInfo method = null;
            if (filePad != string.Empty)
            {
                if (ObraroFile.Exists(filePad))
                {
                    string classCode = GetClassCode(filePad);
                    CompilerResults res = CompileScript(classCode);
                    if (!res.Errors.HasErrors)
                    {
                        Assembly asm = res.CompiledAssembly;
                        method = asm.GetType("ControlFiller").GetMethod("GetMappings");
                    }
                }
            }
            return method;
        }

        /// <summary>
        /// Builds a library, not an executable, in memory and without debug information. Compile
        /// errors are collected in the returned result rather than thrown.
        /// </summary>
        private static CompilerResults CompileScript(string source)
        {
            // Get compilation Parameters.
            CompilerParameters parameters = new CompilerParameters();
            parameters.GenerateExecutable = false;
            parameters.GenerateInMemory = true;
            parameters.IncludeDebugInformation = false;

            // Do the actual Compilation.
            CodeDomProvider codeProvider = CodeDomProvider.CreateProvider("CSharp");

            return codeProvider.CompileAssemblyFromSource(parameters, source);
        }

        /// <summary>
        /// Any exception while reading is swallowed and yields an empty string.
        /// </summary>
        private static string GetClassCode(string filePad)
        {
            string plainText = string.Empty;
            try
            {
                plainText = ObraroFile.ReadAllText(filePad);
            }
            catch
            {
                plainText = string.Empty;
            }
            return plainText;
        }
    }
}
