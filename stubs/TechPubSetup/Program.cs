// Stand-in for the technical publications setup program of the installation media. It takes the
// switches InstallationProgress builds (/s /clone_wait /v"/qn" /v"INSTALLDIR=\"...\"" /v"/l*v \"...\"")
// and does what the installer does with them: creates INSTALLDIR with Edgepublications.exe in it,
// writes its verbose log at the /l*v path, and exits 0.
using System;
using System.Collections.Generic;
using System.IO;

internal static class Program
{
    private static int Main(string[] args)
    {
        string installDir = null, logFile = null;
        var log = new List<string> { DateTime.Now + " setup started: " + string.Join(" ", args) };
        foreach (string arg in args)
        {
            if (!arg.StartsWith("/v")) { continue; }
            string option = arg.Substring(2).Trim();
            if (option.StartsWith("INSTALLDIR=")) { installDir = option.Substring("INSTALLDIR=".Length).Trim('"'); }
            else if (option.StartsWith("/l*v")) { logFile = option.Substring(4).Trim().Trim('"'); }
        }
        if (installDir == null)
        {
            Console.Error.WriteLine("INSTALLDIR is missing");
            return 1603;
        }
        Directory.CreateDirectory(installDir);
        string exe = Path.Combine(installDir, "Edgepublications.exe");
        File.WriteAllText(exe, "Technical publications placeholder\n");
        log.Add("created " + installDir);
        log.Add("installed " + exe);
        log.Add("setup completed, exit code 0");
        if (logFile != null) { File.WriteAllLines(logFile, log); }
        return 0;
    }
}
