/*
 * Turns a script file into a callable counter function. It reads the file's text, compiles it in
 * memory with the CodeDom C# provider and returns the public method F of the type Calc, or null
 * when compilation reports errors. TellerStatus.UpdateValue invokes that method with no target and
 * one Dictionary<string, int> argument, then casts the result to int, so F has to be static with
 * that shape.
 */
using System.CodeDom.Compiler;
using System.Reflection;

namespace Obraro {
    public class TellerFunctie {

        public static MethodInfo  Create(string filePad) {
            MethodInfo result = null;

            string source = GetClassCode(filePad);
            CompilerResults r = CompileScript(source);

            if (!r.Errors.HasErrors) {
                Assembly a = r.CompiledAssembly;
                // Stays null if the script compiles but has no type named Calc.
                var t = a.GetType("Calc");
                if (t != null) {
                    result = t.GetMethod("F");
                }
            }
            return result;
        }

        private static CompilerResults CompileScript(string source) {
            CompilerParameters parms = new CompilerParameters {
                GenerateExecutable = false,
                GenerateInMemory = true,
                IncludeDebugInformation = false
            };

            CodeDomProvider c = CodeDomProvider.CreateProvider("CSharp");
            return c.CompileAssemblyFromSource(parms, new string[] { source });
        }

        /// <summary>
        /// A missing file or a read error yields empty source. That compiles to an assembly without
        /// Calc, so Create returns null.
        /// </summary>
        private static string GetClassCode(string filePad) {
            string result = string.Empty;
            try {
                if (ObraroFile.Exists(filePad)) {
                    result = ObraroFile.ReadAllText(filePad);
                }
            }
            catch {
                result = string.Empty;
            }
            return result;

        }

        public TellerFunctie() {
        }
    }
}
