// Stand-in for Outlook's part in loading the add-in (Outlook itself is not rebuilt): the in-memory Outlook
// with a few mails in the explorer's selection; the add-in is created, asked for its ribbon, started, and
// its fast-track export button clicked; another mail is selected, which invalidates the ribbon; then the
// Options dialog asks for its page and Outlook shuts down, which ends the add-in's WPF thread.
// The add-in starts WPF, so this runs on Windows. Outlook hands the ribbon callbacks COM objects, which they
// release after their work; the stand-in's control is a managed object, so that release throws there.
using System;
using System.Linq;
using System.Threading;
using Microsoft.Office.Interop.Outlook;
using Outlook.InMemory;
using pelranor.Outlook.AddIn;

namespace Outlook.Host
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            var outlook = new OutlookApplication();
            var mails = new[] { "Offer", "Order", "Invoice" }.Select(subject =>
                new OutlookMailItem { Subject = subject, Body = $"The {subject.ToLowerInvariant()}.", ReceivedByName = "Me", Sender = OutlookAddressEntry.Smtp("customer@example.test") }
                    .AddRecipient(OutlookAddressEntry.Smtp("me@example.test"))).ToList();
            outlook.ActiveExplorer.Items.Items.AddRange(mails);

            var addIn = new ThisAddIn(outlook);
            var ribbon = (OutlookRibbon)addIn.RequestRibbon();
            Console.WriteLine(ribbon.GetCustomUI("Microsoft.Outlook.Explorer"));
            var ribbonUI = new OutlookRibbonUI();
            ribbon.Ribbon_Load(ribbonUI);
            addIn.Start();

            try
            {
                ribbon.ExportEmailFastTrackClick(new RibbonControl { Context = outlook.ActiveExplorer });
            }
            catch (ArgumentException)
            {
                // Marshal.ReleaseComObject on the managed stand-in control, after the export started.
            }

            for (int i = 0; i < 60 && mails.Any(m => m.MessageClass == "IPM.Note.pelranor.ArchivingProgress"); i++)
            {
                Thread.Sleep(500);
            }

            mails.ForEach(m => Console.WriteLine($"{m.Subject}: {m.MessageClass}"));
            outlook.ActiveExplorer.Select(mails[0]);
            Console.WriteLine($"Ribbon invalidations after selecting \"{mails[0].Subject}\": {ribbonUI.Invalidations}");
            Console.WriteLine("Options pages: " + string.Join(", ", outlook.OpenOptions().Keys));
            addIn.Stop();
        }
    }
}
