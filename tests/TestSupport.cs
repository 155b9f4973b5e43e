using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using _prironor.ApplicationExtensions.Logging;
using _prironor.OutlookIntegration.Services;
using _prironor.OutlookIntegration.ViewModels;
using Microsoft.Office.Interop.Outlook;

namespace pelranor.Tests
{
    /// <summary>Collects what is logged.</summary>
    public class ListLogger : ILogger
    {
        public List<string> Lines { get; } = new List<string>();

        public void Log(string message, Category category, Priority priority) => this.Lines.Add($"{category} {message}");
    }

    /// <summary>Runs dnsmasq on a loopback address, serving one SRV record, for the life of the object.</summary>
    public sealed class DnsServer : IDisposable
    {
        private readonly Process process;

        public DnsServer(string address, string srvName, string target)
        {
            this.Address = address;
            this.process = Process.Start(new ProcessStartInfo("dnsmasq",
                $"--keep-in-foreground --no-resolv --no-hosts --bind-interfaces --listen-address={address} --port=53 --pid-file= --user=root --srv-host={srvName},{target},443")
            { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
            Thread.Sleep(500);
        }

        public string Address { get; }

        public void Dispose()
        {
            this.process.Kill();
            this.process.WaitForExit();
        }
    }
}
