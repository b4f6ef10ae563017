// Stand-in for the Add-in Express registrator that ElevateUAT starts. /install=<dll> loads the
// assembly and calls each public static method marked [ComRegisterFunction] with its type, as
// registration does; /uninstall=<dll> calls the [ComUnregisterFunction] ones.
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace adxregistrator
{
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 1 || (!args[0].StartsWith("/install=") && !args[0].StartsWith("/uninstall=")))
            {
                Console.Error.WriteLine("usage: adxregistrator /install=<add-in dll> | /uninstall=<add-in dll>");
                return 2;
            }
            bool install = args[0].StartsWith("/install=");
            string dll = args[0].Substring(args[0].IndexOf('=') + 1);
            Type attribute = install ? typeof(ComRegisterFunctionAttribute) : typeof(ComUnregisterFunctionAttribute);
            try
            {
                int calls = 0;
                foreach (Type type in Assembly.LoadFrom(dll).GetExportedTypes())
                {
                    foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Static))
                    {
                        if (!method.IsDefined(attribute, false))
                            continue;
                        method.Invoke(null, new object[] { type });
                        Console.WriteLine((install ? "Registered " : "Unregistered ") + type.FullName + " from " + dll);
                        calls++;
                    }
                }
                if (calls == 0)
                {
                    Console.Error.WriteLine("No " + attribute.Name + " in " + dll);
                    return 1;
                }
                return 0;
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Console.Error.WriteLine("Could not " + (install ? "register " : "unregister ") + dll + ": " + inner.Message);
                return 1;
            }
        }
    }
}
