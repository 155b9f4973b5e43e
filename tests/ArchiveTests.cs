/*
 * Exercises archiving end to end against in-memory Outlook mail items and a local HTTP import
 * service. Helpers build an incoming and an outgoing mail, wrap them in an explorer selection, and
 * write a settings file naming one or two loopback ports, from which the module container is
 * resolved. Tests drive either the shell's fast track or the dialog's archive command. They then
 * check what the service stored and how each mail's MessageClass moves between the plain note,
 * in-progress and archived values. Shutdown is simulated by publishing OutlookShutdownEvent on the
 * container's event aggregator.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using _prironor.OutlookIntegration.Email;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.Unity;
using Outlook.InMemory;
using Pelranor.ImportService;
using pelranor.Outlook.Common.Events;
using pelranor.Outlook.Common.ViewModels;
using pelranor.Outlook.UI.ViewModels;
using Xunit;

namespace pelranor.Tests
{
    /// <summary>
    /// Sharing the "config" xUnit collection with the other config-dependent classes keeps their
    /// tests from running in parallel with each other.
    /// </summary>
    [Collection("config")]
    public class ArchiveTests
    {
        /// <summary>
        /// A fixed local send time; the fast-track test converts it to UTC to get the date string
        /// the service must record.
        /// </summary>
        private static readonly DateTime SentOn = new DateTime(2026, 5, 4, 9, 8, 7, DateTimeKind.Local);

        /// <summary>
        /// A received mail: ReceivedByName is set, which makes it inbound. One of its two
        /// recipients matches the sending account's address, which fast track records as the
        /// receiver. It has two small text attachments.
        /// </summary>
        private static OutlookMailItem Incoming(string subject)
        {
            var mail = new OutlookMailItem { Subject = subject, Body = "body of " + subject, ReceivedByName = "Me", SentOn = SentOn, Sender = OutlookAddressEntry.Smtp("them@example.test"), SendUsingAccount = new OutlookAccount { SmtpAddress = "me@example.test" } }
                .AddRecipient(OutlookAddressEntry.Smtp("other@example.test"))
                .AddRecipient(OutlookAddressEntry.Smtp("me@example.test"));
            mail.AttachmentList.Add(new OutlookAttachment("a.txt", Encoding.ASCII.GetBytes("first")));
            mail.AttachmentList.Add(new OutlookAttachment("b.txt", Encoding.ASCII.GetBytes("second")));
            return mail;
        }

        /// <summary>
        /// A sent mail: without ReceivedByName it counts as outbound, and it has one recipient and
        /// no attachments.
        /// </summary>
        private static OutlookMailItem Outgoing(string subject) =>
            new OutlookMailItem { Subject = subject, Body = "body of " + subject, SentOn = SentOn, Sender = OutlookAddressEntry.Smtp("me@example.test") }
                .AddRecipient(OutlookAddressEntry.Smtp("you@example.test"));

        /// <summary>
        /// Puts the mails, in order, into an explorer selection and returns the handler created for
        /// that ribbon context.
        /// </summary>
        private static ISelectedEmailHandler Select(params OutlookMailItem[] mails)
        {
            var explorer = new OutlookExplorer();
            explorer.Items.Items.AddRange(mails);
            return SelectedEmailHandlerFactory.Create(new RibbonControl { Context = explorer });
        }

        /// <summary>The modules' container over a settings file naming the service at the given port, or a second one; the file is deleted after.</summary>
        private static void WithService(int port, Action<IUnityContainer> test, int? secondPort = null)
        {
            // The first service URL carries customer 42; the second, written only when secondPort
            // is given, carries customer 43.
            var file = Modules.SettingsFile($"http://127.0.0.1:{port}/import?customer=42", secondPort == null ? null : $"http://127.0.0.1:{secondPort}/import?customer=43");
            // The file is deleted in finally, so it is removed even when an assertion inside the
            // test throws.
            try
            {
                test(Modules.Create(file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>The stand-in import service started on a free loopback port, and the modules' container naming it.</summary>
        private static void WithImportService(Action<ImportService, IUnityContainer, int> test)
        {
            // The port is chosen first so that the same number goes into both the service's
            // listening prefix and the settings file.
            var port = SettingsTests.FreePort();
            using (var service = new ImportService($"http://127.0.0.1:{port}/"))
            {
                service.Start();
                WithService(port, container => test(service, container, port));
            }
        }

        /// <summary>The archive dialog for the selection, resolved in a child container as ExportEmailDialogService does.</summary>
        private static ArchiveEmailsDialogViewModel Dialog(IUnityContainer container, ISelectedEmailHandler selection)
        {
            // A child container per dialog lets each call register its own selection without
            // replacing one registered earlier in the parent.
            var child = container.CreateChildContainer();
            child.RegisterInstance(selection);
            return child.Resolve<ArchiveEmailsDialogViewModel>();
        }

        [Fact]
        public void FastTrackArchivesTheSelectedMailsIntoTheService()
        {
            WithImportService((service, container, port) =>
            {
                var incoming = Incoming("in");
                var outgoing = Outgoing("out");
                // Before archiving, the mail carries the plain note class.
                Assert.Equal("IPM.Note", incoming.MessageClass);

                // Fast track does not block on the upload, so completion is detected below by
                // polling the message classes.
                container.Resolve<IShellViewModel>().ExportEmailFastTrack(Select(incoming, outgoing));

                // Polls for up to 20 seconds; SpinUntil returns false on timeout, which fails the
                // assertion.
                Assert.True(SpinWait.SpinUntil(() => outgoing.MessageClass == "IPM.Note.pelranor.Archived" && incoming.MessageClass == "IPM.Note.pelranor.Archived", 20000));
                // The service receives the send time in UTC formatted as yyyyMMddHHmmss, so a
                // local 09:08:07 in a UTC+2 zone ends in 070807.
                var date = SentOn.ToUniversalTime().ToString("yyyyMMddHHmmss");
                // The test relies on the service storing the mails in selection order, so index 0
                // is the incoming one.
                var first = service.Messages[0];
                // Customer 42 is the query value of the settings URL, and To is the sending
                // account's address, not the first recipient.
                Assert.Equal(new[] { "42", "fixed-key", "them@example.test", "me@example.test", "in", "body of in", "In", date },
                    new[] { first.Customer, first.FixedKey, first.From, first.To, first.Subject, first.Body, first.Direction, first.Date });
                Assert.Equal(new[] { "a.txt", "b.txt" }, first.Attachments.Select(a => a.FileName));
                // Attachment data arrives Base64 encoded, so the stored bytes are the ASCII text
                // of the encoding, not the raw content.
                Assert.Equal(Convert.ToBase64String(Encoding.ASCII.GetBytes("first")), Encoding.ASCII.GetString(first.Attachments[0].Data));
                var second = service.Messages[1];
                // For the outbound mail, From and To are swapped relative to the mail: the
                // recipient is recorded as From and the own sender as To.
                Assert.Equal(new[] { "you@example.test", "me@example.test", "Out" }, new[] { second.From, second.To, second.Direction });
                Assert.Empty(second.Attachments);
            });
        }

        [Fact]
        public void TheDialogArchivesWhatIsLeftSelectedAndReportsAMessageTheServiceHolds()
        {
            WithImportService((service, container, port) =>
            {
                var kept = Incoming("kept");
                var left = Outgoing("left out");
                var dialog = Dialog(container, Select(kept, left));
                // With one service configured, the dialog preselects the one named Main.
                Assert.Equal("Main", dialog.SelectedTargetService.Name);
                // The deselected mail must stay out of the run; its unchanged message class is
                // checked below.
                dialog.Emails[1].IsSelectedForArchiving = false;
                // Deselecting a.txt leaves only b.txt to be sent.
                dialog.Emails[0].Attachments.First().IsSelectedForArchiving = false;
                dialog.Emails[0].SelectedReceiverEmailAddress = "other@example.test";
                var announced = new List<string>();
                // ArchiveProcessViewModel is created during the run, so its handler is attached
                // when the dialog announces the new instance, in time to see the progress maximum
                // being set.
                dialog.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == nameof(dialog.ArchiveProcessViewModel))
                        dialog.ArchiveProcessViewModel.PropertyChanged += (process, changed) => announced.Add(changed.PropertyName);
                };

                ((DelegateCommand)dialog.ArchiveMailItemCommand).Execute().Wait();

                Assert.True(dialog.ArchiveProcessViewModel.Successful);
                Assert.Contains(nameof(MailArchiveProcessViewModel.ProgressbarMaximumCount), announced);
                var stored = service.Messages.Single();
                // The receiver chosen in the dialog replaces the account's own address as To.
                Assert.Equal("other@example.test", stored.To);
                Assert.Equal("b.txt", stored.Attachments.Single().FileName);
                Assert.Equal("IPM.Note", left.MessageClass);

                // Archiving the same mail again makes the service reject it as a duplicate.
                var again = Dialog(container, Select(kept));
                again.Emails[0].SelectedReceiverEmailAddress = "other@example.test";
                ((DelegateCommand)again.ArchiveMailItemCommand).Execute().Wait();

                var result = again.ArchiveProcessViewModel.ArchiveResults.Single().Result;
                Assert.False(again.ArchiveProcessViewModel.Successful);
                Assert.Equal("The service already holds this e-mail.", result.ErrorMessage);
                // The error reference is a search link built on the service's host and port, not
                // on the import path.
                Assert.Equal($"http://127.0.0.1:{port}/messages?Search=1&searchMessageIDs=1", result.ErrorReference);
                Assert.Single(service.Messages);
            });
        }

        [Fact]
        public void TheDialogArchivesIntoTheServiceChosenForItAfterARunIntoAnother()
        {
            // The first service is the configured default; the second is named Second in the
            // settings file.
            var port = SettingsTests.FreePort();
            using (var first = new ImportService($"http://127.0.0.1:{port}/"))
            {
                first.Start();
                var secondPort = SettingsTests.FreePort();
                using (var second = new ImportService($"http://127.0.0.1:{secondPort}/"))
                {
                    second.Start();
                    WithService(port, container =>
                    {
                        var fastTracked = Incoming("fast track");
                        // Runs fast track into the default service first, so the test can show
                        // that the dialog's own choice is still honoured afterwards.
                        container.Resolve<IShellViewModel>().ExportEmailFastTrack(Select(fastTracked));
                        Assert.True(SpinWait.SpinUntil(() => fastTracked.MessageClass == "IPM.Note.pelranor.Archived", 20000));

                        var dialog = Dialog(container, Select(Incoming("chosen")));
                        dialog.SelectedTargetService = dialog.AvailableTargetServices.Single(s => s.TargetServiceModel.Name == "Second");
                        ((DelegateCommand)dialog.ArchiveMailItemCommand).Execute().Wait();

                        // Each service holds exactly one mail: the fast-tracked one is in the
                        // first, and the dialog's is in the one chosen there.
                        Assert.Equal("fast track", first.Messages.Single().Subject);
                        Assert.Equal("chosen", second.Messages.Single().Subject);
                    }, secondPort);
                }
            }
        }

        [Fact]
        public void AnUnreachableServiceGivesTheCommunicationErrorAndAMailArchivedOnRetryStaysArchivedAtShutdown()
        {
            // Nothing listens on this port at first, so the first run cannot connect.
            var port = SettingsTests.FreePort();
            WithService(port, container =>
            {
                var mail = Incoming("nowhere");
                var dialog = Dialog(container, Select(mail));

                ((DelegateCommand)dialog.ArchiveMailItemCommand).Execute().Wait();

                Assert.False(dialog.ArchiveProcessViewModel.Successful);
                Assert.Equal("The archive service cannot be reached.", dialog.ArchiveProcessViewModel.ArchiveResults.Single().Result.ErrorMessage);
                // A failed run leaves the plain note class, so the mail can be archived again.
                Assert.Equal("IPM.Note", mail.MessageClass);

                // Starting a service on the same port makes the configured address reachable for
                // the retry.
                using (var service = new ImportService($"http://127.0.0.1:{port}/"))
                {
                    service.Start();
                    ((DelegateCommand)Dialog(container, Select(mail)).ArchiveMailItemCommand).Execute().Wait();
                }
                // Shutdown comes after a successful retry and must not reset a mail that already
                // has the archived class.
                container.Resolve<IEventAggregator>().GetEvent<OutlookShutdownEvent>().Publish(null);

                Assert.Equal("IPM.Note.pelranor.Archived", mail.MessageClass);
            });
        }

        [Fact]
        public void TheDialogCannotArchiveWithoutASelectedMailOrAReceiverAddress()
        {
            WithService(SettingsTests.FreePort(), container =>
            {
                var dialog = Dialog(container, Select(Incoming("one")));
                // One selected mail with its receiver address preselected is enough to enable the
                // command.
                Assert.True(dialog.ArchiveMailItemCommand.CanExecute(null));

                dialog.Emails[0].IsSelectedForArchiving = false;
                Assert.False(dialog.ArchiveMailItemCommand.CanExecute(null));
                dialog.Emails[0].IsSelectedForArchiving = true;
                Assert.True(dialog.ArchiveMailItemCommand.CanExecute(null));

                // Clearing the receiver disables the command even though the mail is still
                // selected.
                dialog.Emails[0].SelectedReceiverEmailAddress = null;
                Assert.False(dialog.ArchiveMailItemCommand.CanExecute(null));
            });
        }

        [Fact]
        public void OnShutdownMailsStillInProgressAreNotesAgain()
        {
            var port = SettingsTests.FreePort();
            // A bare listener accepts the connection but never answers, so the archive request
            // stays pending.
            var silent = new TcpListener(IPAddress.Loopback, port);
            silent.Start();
            WithService(port, container =>
            {
                var mail = Incoming("pending");
                var dialog = Dialog(container, Select(mail));
                // Execute is not awaited here; accepting the connection shows that the request has
                // started.
                var archiving = ((DelegateCommand)dialog.ArchiveMailItemCommand).Execute();
                var connection = silent.AcceptTcpClient();
                Assert.Equal("IPM.Note.pelranor.ArchivingProgress", mail.MessageClass);

                // Shutdown resets mails still in progress back to the plain note class.
                container.Resolve<IEventAggregator>().GetEvent<OutlookShutdownEvent>().Publish(null);

                Assert.Equal("IPM.Note", mail.MessageClass);
                // Closing the connection lets the pending run end; the wait is bounded, and its
                // outcome is not asserted.
                connection.Close();
                silent.Stop();
                archiving.Wait(20000);
            });
        }
    }
}
