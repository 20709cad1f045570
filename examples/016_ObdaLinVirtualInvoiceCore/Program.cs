using System;
using ObdaLin.VirtualInvoice.Core;

// The host's part: ask where the Virtual Invoice program and its configuration are, and which modules are on.
class Program
{
    static void Main()
    {
        var app = new VIApplication();
        Console.WriteLine("program:       " + app.getExeInstallationPath());
        Console.WriteLine("ini:           " + app.getIniPath());
        Console.WriteLine("configuration: " + app.getConfigurationPath());
        var config = new VIConfiguration();
        Console.WriteLine("approval module available: " + config.isApprovalModuleAvailable());
        Console.WriteLine("approval module enabled:   " + config.isApprovalModuleEnabled());
        Console.WriteLine("offload indexing enabled:  " + config.isOffloadIndexingModuleEnabled());
    }
}
