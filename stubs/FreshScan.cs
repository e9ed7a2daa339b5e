// Stand-in for FreshScan.exe, the installed program that the launcher starts: it only notes each start
// in FreshScan.log beside itself.
using System;
using System.IO;

class FreshScan
{
    static void Main()
    {
        // Mono reports a program started by a backslash path behind the current folder; relative to
        // that folder the path is right.
        var self = Environment.GetCommandLineArgs()[0].Replace(Environment.CurrentDirectory + "/", "");
        File.AppendAllText(Path.ChangeExtension(self, "log"), "Started " + DateTime.Now + "\n");
    }
}
