using System;
using System.Linq;
using System.Reflection;
using ExcelDna.Integration;
using Microsoft.VisualBasic.CompilerServices;

namespace GaldeNex.Example
{
    /// <summary>
    /// Does Excel's part for one formula: calls the [ExcelFunction] method of MyDNA that the first
    /// argument names with the others as its arguments, converted to the parameter types (omitted
    /// optional ones take their defaults), and prints the result.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            MethodInfo method = typeof(MyDNA).GetMethods().FirstOrDefault(m => args.Length > 0 && m.Name == args[0] && m.GetCustomAttribute<ExcelFunctionAttribute>() != null);
            ParameterInfo[] parameters = method?.GetParameters();
            if (method == null || args.Length - 1 > parameters.Length || parameters.Skip(args.Length - 1).Any(p => !p.HasDefaultValue))
            {
                Console.Error.WriteLine("usage: GaldeNex.Example FUNCTION [ARGUMENT ...], FUNCTION one of MyDNA's worksheet functions, with its arguments");
                return 2;
            }
            object[] values = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                values[i] = i + 1 < args.Length ? Conversions.ChangeType(args[i + 1], parameters[i].ParameterType) : parameters[i].DefaultValue;
            }
            try
            {
                Console.WriteLine(method.Invoke(null, values));
                return 0;
            }
            catch (TargetInvocationException ex)
            {
                // Excel shows #VALUE! where a function throws; this says why.
                Console.Error.WriteLine("#VALUE!: " + ex.InnerException.GetType().Name + ": " + ex.InnerException.Message);
                return 1;
            }
        }
    }
}
