using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.Principal;
using System.Security;
using System.Text.RegularExpressions;

namespace ElevateUAT
{
    class Program
    {
        static void Main(string[] args)
        {
            // Get the directory of the executable.
            string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string param = "";

            for (int i = 0; i < args.Length; i++)
            {
                // Each argument is quoted, with its quotes and the backslashes before them escaped,
                // so one that contains spaces arrives whole.
                param += "\"" + Regex.Replace(args[i], @"(\\*)(?=""|$)", "$1$1").Replace("\"", "\\\"") + "\" ";
            }

            // Makes the relative FileName resolve against this executable's folder rather than the
            // caller's directory.
            Directory.SetCurrentDirectory(path);

            // Launch the Registrator with elevation.
            ProcessStartInfo elevatedProcess = new ProcessStartInfo();
            elevatedProcess.UseShellExecute = true;
            elevatedProcess.WorkingDirectory = Environment.CurrentDirectory;
            elevatedProcess.FileName = "adxregistrator.exe";
            elevatedProcess.Arguments = param;
            // The "runas" verb only takes effect with UseShellExecute true; it raises the
            // elevation prompt, and declining it surfaces as a Win32Exception below.
            elevatedProcess.Verb = "runas";   

            try
            {
                Process.Start(elevatedProcess);
            }
            catch (Win32Exception e)
            {
                // The operation was canceled by the user.
                System.Console.WriteLine(e.Message);
                // Holds the console open so the error stays readable.
                System.Console.ReadLine();
            }
        }
    }
}
