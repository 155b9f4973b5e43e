/*
 * Tests the Outlook integration layer against in-memory Outlook objects. The nested Attachment,
 * AttachmentFactory and Mail subclasses make the abstract view models constructible with list
 * loggers. The facts cover selection handling, sender and receiver address resolution, direction
 * and UTC send date, and single reads of attachment bytes. They also run an SRV lookup against a
 * local DNS server and check that a failed query reports an error.
 */
using System;
using System.ComponentModel;
using System.Linq;
using _prironor.ApplicationExtensions.Logging;
using _prironor.DnsResolver;
using _prironor.OutlookIntegration.Email;
using _prironor.OutlookIntegration.Services;
using _prironor.OutlookIntegration.ViewModels;
using Microsoft.Office.Interop.Outlook;
using Outlook.InMemory;
using Xunit;

namespace pelranor.Tests
{
    [Collection("config")]
    public class OutlookIntegrationTests
    {
        /// <summary>
        /// The smallest concrete attachment view model; it adds nothing to the base class.
        /// </summary>
        private class Attachment : AttachmentViewModelBase
        {
            public Attachment(Microsoft.Office.Interop.Outlook.Attachment attachment, ILogger logger)
                : base(attachment, logger, new FileHandler(logger))
            {
            }
        }

        /// <summary>
        /// Used by the Mail base class to create one attachment view model per attachment of the
        /// item.
        /// </summary>
        private class AttachmentFactory : IAttachmentViewModelFactory<Attachment>
        {
            public Attachment Create(Microsoft.Office.Interop.Outlook.Attachment attachment) => new Attachment(attachment, new ListLogger());
        }

        /// <summary>
        /// A concrete mail view model with a fixed content file name; it ignores attachment
        /// property changes, since the tests only read base-class values.
        /// </summary>
        private class Mail : MailItemViewModelBase<Attachment>
        {
            public Mail(MailItem mailItem)
                : base(mailItem, new ListLogger(), new FileHandler(new ListLogger()), new AttachmentFactory())
            {
            }

            public override string ContentFileName => "mail.txt";

            protected override void AttachmentViewModelPropertyChangedHandler(object sender, PropertyChangedEventArgs e)
            {
            }
        }

        [Fact]
        public void SelectedEmailHandlerGivesTheMailsOfTheExplorerSelectionOrTheInspector()
        {
            var first = new OutlookMailItem { Subject = "one" };
            var second = new OutlookMailItem { Subject = "two" };
            var explorer = new OutlookExplorer();
            // The non-mail object in the selection is skipped, so only the two mails come back, in
            // selection order.
            explorer.Items.Items.AddRange(new object[] { first, new object(), second });

            var fromExplorer = SelectedEmailHandlerFactory.Create(new RibbonControl { Context = explorer });
            Assert.Equal(new[] { "one", "two" }, fromExplorer.GetSelectedEmailItems().Select(m => m.Subject));
            Assert.True(fromExplorer.HasEmailItemsSelected());

            var fromInspector = SelectedEmailHandlerFactory.Create(new RibbonControl { Context = new OutlookInspector { CurrentItem = second } });
            // In an inspector, the handler returns the open item itself.
            Assert.Same(second, fromInspector.GetSelectedEmailItems().Single());

            // An inspector showing something other than a mail reports that no mail is selected.
            var noMail = SelectedEmailHandlerFactory.Create(new RibbonControl { Context = new OutlookInspector { CurrentItem = new object() } });
            Assert.False(noMail.HasEmailItemsSelected());
        }

        [Fact]
        public void MailAddressesComeFromSmtpEntriesExchangeUsersAndThePrSmtpProperty()
        {
            // An Exchange user resolves to ExchangeUser.PrimarySmtpAddress.
            var exchangeUser = new OutlookAddressEntry
            {
                Type = "EX",
                AddressEntryUserType = OlAddressEntryUserType.olExchangeUserAddressEntry,
                ExchangeUser = new OutlookExchangeUser { PrimarySmtpAddress = "boss@example.test" }
            };
            // A distribution list has no ExchangeUser, so its address is read from its properties
            // under Mail.PrSmtpAddress.
            var exchangeList = new OutlookAddressEntry { Type = "EX", AddressEntryUserType = OlAddressEntryUserType.olExchangeDistributionListAddressEntry };
            exchangeList.Properties.Properties[Mail.PrSmtpAddress] = "team@example.test";
            var item = new OutlookMailItem { Sender = exchangeUser }
                .AddRecipient(OutlookAddressEntry.Smtp("someone@example.test"))
                .AddRecipient(exchangeList);

            var mail = new Mail(item);

            Assert.Equal("boss@example.test", mail.SenderMailAddress);
            // Recipients keep their order, and plain SMTP entries give their address directly.
            Assert.Equal(new[] { "someone@example.test", "team@example.test" }, mail.ReceiverMailAddresses);
        }

        [Fact]
        public void DirectionFollowsReceivedByNameAndTheSentDateIsUtc()
        {
            var sentOn = new DateTime(2026, 3, 1, 10, 30, 0, DateTimeKind.Local);
            var sent = new Mail(new OutlookMailItem { ReceivedByName = null, SentOn = sentOn });
            var received = new Mail(new OutlookMailItem { ReceivedByName = "Me" });

            Assert.Equal(MailItemDirection.Outbound, sent.Direction);
            Assert.Equal(MailItemDirection.Inbound, received.Direction);
            // Both null and empty ReceivedByName count as outbound; any name counts as inbound.
            Assert.Equal(MailItemDirection.Outbound, new Mail(new OutlookMailItem { ReceivedByName = string.Empty }).Direction);
            // SentDate is the local SentOn converted to UTC, with Kind set to Utc.
            Assert.Equal(sentOn.ToUniversalTime(), sent.SentDate);
            Assert.Equal(DateTimeKind.Utc, sent.SentDate.Kind);
        }

        [Fact]
        public void AttachmentBytesAreReadOnceThroughThePropertyAccessor()
        {
            var attachment = new OutlookAttachment("a.pdf", new byte[] { 1, 2, 3 });
            var item = new OutlookMailItem();
            item.AttachmentList.Add(attachment);
            var viewModel = new Mail(item).Attachments.Single();

            Assert.Equal(new byte[] { 1, 2, 3 }, viewModel.AttachmentData);
            Assert.Equal(new FileHandler(new ListLogger()).ComputeCheckSum(new byte[] { 1, 2, 3 }), viewModel.CheckSum);
            Assert.Equal("a.pdf", viewModel.OriginalFileName);
            // Reads counts accesses through the attachment's property accessor, so AttachmentData
            // and CheckSum share a single read of the bytes.
            Assert.Equal(1, attachment.Properties.Reads);
        }

        [Fact]
        public void ResolverReadsTheSrvTargetFromTheGivenServerAndReportsFailures()
        {
            using (var dns = new DnsServer("127.0.0.2", "_pelranor._tcp.example.test", "settings.example.test"))
            {
                var response = new Resolver(dns.Address).Query("_pelranor._tcp.example.test.", QType.SRV);

                Assert.True(string.IsNullOrEmpty(response.Error), response.Error);
                // The returned target is fully qualified, with a trailing dot like the query name.
                Assert.Equal("settings.example.test.", response.RecordsSRV.Single().TARGET);
            }

            // Once the server is disposed, nothing answers on that address, and the query reports
            // the failure in Error instead of throwing.
            var failed = new Resolver("127.0.0.2").Query("_pelranor._tcp.example.test.", QType.SRV);
            Assert.False(string.IsNullOrWhiteSpace(failed.Error));
        }
    }
}
