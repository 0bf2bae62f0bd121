/*
 * Evaluates an arithmetic expression at run time. Numeric arguments are substituted into
 * placeholders, the text becomes the return statement of a generated static method, the source is
 * compiled with the C# CodeDOM compiler, and the method is invoked through reflection. A failed
 * compile yields null, otherwise the result is the computed double boxed as Object.
 */
using System;
using System.CodeDom.Compiler;
using System.Globalization;
using System.Reflection;
using System.Text;
using Microsoft.CSharp;

namespace ObleRo.Algorithm
{
    public class ExpressCalculator
    {
        public static Object Calc(string expression, params double[] args)
        {
            string express = expression.Clone().ToString();
            // Placeholders are $P0;, $P1; and so on, matched to args by index; extra args are
            // ignored.
            for(int i = 0; i < args.Length; i++)
            {
                // Each value becomes a bracketed double literal, so 1 / 2 divides as reals and a
                // negative value can follow a minus sign.
                express = express.Replace("$P" + i + ";", "(" + args[i].ToString("R", CultureInfo.InvariantCulture) + "d)");
            }
            CSharpCodeProvider objCodeCompiler = new CSharpCodeProvider();
            CompilerParameters objCompilerParameters = new CompilerParameters(new string[] {"System.dll"});
            CompilerResults compilerResult = null;

            StringBuilder sCode = new StringBuilder(@"
                    public class ExpressCalculator
                    {
                        public static double Calc()
                        {
                            return {0};
                        }
                    }");
            // Plain text replacement is used instead of string.Format, so the template's own
            // braces stay intact.
            sCode.Replace("{0}", express);

            compilerResult = objCodeCompiler.CompileAssemblyFromSource(objCompilerParameters, new string[] { sCode.ToString() });
            objCodeCompiler.Dispose();

            // An expression that does not compile returns null instead of throwing.
            if (compilerResult.Errors.HasErrors)
            {
                return null;
            }

            Assembly objAssembly = compilerResult.CompiledAssembly;
            // A null target with InvokeMethod calls the static, parameterless Calc.
            return objAssembly.GetType("ExpressCalculator").InvokeMember("Calc", BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod, Type.DefaultBinder, null, null);
        }

        public ExpressCalculator() 
        { 

        }
    }
}
