/*
 * Loads C# source text from a file, compiles it in memory with the CodeDom C# provider, and wraps
 * the method F of the class Calc for repeated calls. Create returns null when compilation reports
 * errors or no type Calc exists.
 */
using System;
using System.CodeDom.Compiler;
using System.Reflection;
using Obraro;

namespace Obraro
{
    public class ScriptFunction
    {
        /// <summary>
        /// Called with no target, so F must be a static method.
        /// </summary>
        private MethodInfo _method;

        private ScriptFunction(MethodInfo method)
        {
            _method = method;
        }

        /// <summary>
        /// Passes the six ranking values in this order and casts the result to string, so F must
        /// take matching parameters and return a string.
        /// </summary>
        public string Evaluate(int rank, string name, int score, bool isToplijstRegel, bool isNew, bool nameIsUpdated)
        {
            string ret = (string)_method.Invoke(null, new object[] { rank, name, score, isToplijstRegel, isNew, nameIsUpdated });
            return ret;
        }

        /// <summary>
        /// The script file is read and compiled on every call, so callers that evaluate many lines
        /// should create the function once.
        /// </summary>
        public static ScriptFunction Create(string filePad)
        {
            ScriptFunction res = null;

            string code = GetClassCode2(filePad);
            CompilerResults compilerResults = CompileScript(code);
            // er kunnen (mbv een loop) bij compiler_Errors meerdere fouten worden afgevangen. Die laten we hier even achterwege.
            if (compilerResults.Errors.HasErrors == false)
            {
                Assembly assembly = compilerResults.CompiledAssembly;
                // The type is looked up by the plain name "Calc", so the class must be outside any
                // namespace.
                Type type   = assembly.GetType("Calc");
                if (type != null)
                {
                    // GetMethod with a name only finds public methods, so F must be public.
                    MethodInfo m = type.GetMethod("F");
                    res = new ScriptFunction(m);
                }
            }
            return res;
        }

        /// <summary>
        /// Compiles to a library kept in memory, without debug information, so no file is written
        /// to disk.
        /// </summary>
        private static CompilerResults CompileScript(string source)
        {
            CompilerParameters options = new CompilerParameters();
            options.GenerateExecutable = false; //  Make it an assembly 
            options.GenerateInMemory = true;    // Keep it in memory
            options.IncludeDebugInformation = false; // Don't need it
            CodeDomProvider provider = CodeDomProvider.CreateProvider("CSharp");
            return provider.CompileAssemblyFromSource(options, source );
        }

        /// <summary>
        /// A missing or unreadable file gives empty source text rather than an exception.
        /// </summary>
        private static string GetClassCode2(string filePad)
        {
            string body = string.Empty;

            try
            {
                if (ObraroFile.Exists(filePad))
                {
                    body = ObraroFile.ReadAllText(filePad);
                }
            }
            catch 
            {
                body = string.Empty;
            }
            return body;
        }
    }
}
