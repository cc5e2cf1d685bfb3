/*
 * Checks whether the current Windows user holds the Administrator role and can relaunch the
 * running assembly through the shell's elevation verb, reporting only whether the launch started.
 */
using System;
using System.Security.Principal;
using System.Diagnostics;
using System.Reflection;

namespace NetProfiles
{
    public static class VistaUacHelper
    {
        public static Boolean IsAdmin()
        {
            WindowsIdentity id = WindowsIdentity.GetCurrent();
            WindowsPrincipal p = new WindowsPrincipal(id);
            return p.IsInRole(WindowsBuiltInRole.Administrator);
        }

        public static Boolean RestartWithAdmin()
        {
            ProcessStartInfo info = new ProcessStartInfo();
            info.UseShellExecute = true;
            info.WorkingDirectory =
                Environment.CurrentDirectory;
            info.FileName =
                Assembly.GetExecutingAssembly().Location;
            // The runas verb asks for elevation only because UseShellExecute is true; a refused
            // prompt or failed start throws, which becomes false.
            info.Verb = "runas";
            try
            {
                Process.Start(info);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
