/*
 * Tests the shell view model's ribbon answers against in-memory Outlook mail items: which buttons
 * are enabled or shown, and which images and labels they get. It also tests the view model's reset
 * of archive state and the resource strings service. Selection builds a selection whose mails
 * carry the given message classes. Each test resolves its services from Modules.Create, with a
 * settings file from WithSettings, a missing file, or no location.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.Unity;
using Outlook.InMemory;
using pelranor.Outlook.Common.Config;
using pelranor.Outlook.Common.Services;
using pelranor.Outlook.Common.ViewModels;
using pelranor.Outlook.UI.Events;
using _prironor.OutlookIntegration.Email;
using Xunit;

namespace pelranor.Tests
{
    [Collection("config")]
    public class UITests
    {
        /// <summary>
        /// Each mail gets the given string as both Subject and MessageClass; the handler is created
        /// from a ribbon control whose context is this explorer.
        /// </summary>
        private static ISelectedEmailHandler Selection(params string[] messageClasses)
        {
            var explorer = new OutlookExplorer();
            foreach (var messageClass in messageClasses)
            {
                explorer.Items.Items.Add(new OutlookMailItem { Subject = messageClass, MessageClass = messageClass });
            }

            return SelectedEmailHandlerFactory.Create(new RibbonControl { Context = explorer });
        }

        private static void WithSettings(Action<IUnityContainer> test)
        {
            // The file names one service at a loopback URI and is deleted in finally, even if the
            // test fails.
            var file = Modules.SettingsFile("http://127.0.0.1:1/import");
            try
            {
                test(Modules.Create(file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ListExportIsOffWhileASelectedMailIsInProgressOrTheSettingsCannotBeRead()
        {
            WithSettings(container =>
            {
                var shell = container.Resolve<IShellViewModel>();
                // List export is expected to stay on beside an archived mail but turn off when any
                // selected mail is in progress, even with the class in lower case. Item export
                // stays on for an in-progress mail, and an empty selection turns list export off.
                Assert.True(shell.ListExportButtonEnabled(Selection("IPM.Note", "IPM.Note.pelranor.Archived")));
                Assert.False(shell.ListExportButtonEnabled(Selection("IPM.Note", "ipm.note.pelranor.archivingprogress")));
                Assert.True(shell.ItemExportButtonEnabled(Selection("IPM.Note.pelranor.ArchivingProgress")));
                Assert.False(shell.ListExportButtonEnabled(Selection()));
            });

            // A settings file that does not exist is expected to turn off both list and item
            // export.
            var unreadable = Modules.Create("missing-" + Guid.NewGuid().ToString("N") + ".json").Resolve<IShellViewModel>();
            Assert.False(unreadable.ListExportButtonEnabled(Selection("IPM.Note")));
            Assert.False(unreadable.ItemExportButtonEnabled(Selection("IPM.Note")));
        }

        [Fact]
        public void TheImageIsUploadingWhileASelectedMailIsInProgressAndLabelsComeFromTheModuleStrings()
        {
            var container = Modules.Create(null);
            var shell = container.Resolve<IShellViewModel>();
            var asked = new List<string>();
            // Records, in order, each image key asked for through GetButtonImageEvent.
            container.Resolve<IEventAggregator>().GetEvent<GetButtonImageEvent>().Subscribe(args => asked.Add(args.Key));

            Assert.NotNull(shell.GetExportMailFastTrackImage(Selection("IPM.Note", "IPM.Note.pelranor.ArchivingProgress")));
            Assert.NotNull(shell.GetExportMailWizardImage(Selection("IPM.Note.pelranor.Archived")));
            // The selection with an in-progress mail is expected to ask for "uploading", and the
            // archived-only selection for "pelranor_logo".
            Assert.Equal(new[] { "uploading", "pelranor_logo" }, asked);

            // Labels are expected to come from the module strings whatever the selection, so null
            // is passed.
            Assert.Equal("Archive", shell.GetExportButtonFastTrackLabel(null));
            Assert.Equal("Reset archive state", shell.GetResetEmailButtonLabel(null));
        }

        [Fact]
        public void ResetIsEnabledForArchivedOrInProgressMailsAndShownInAdminMode()
        {
            var container = Modules.Create(null);
            var shell = container.Resolve<IShellViewModel>();

            Assert.True(shell.ResetEmailButtonEnabled(Selection("IPM.Note", "IPM.Note.pelranor.Archived")));
            Assert.True(shell.ResetEmailButtonEnabled(Selection("IPM.Note.pelranor.ArchivingProgress")));
            Assert.False(shell.ResetEmailButtonEnabled(Selection("IPM.Note")));

            var config = container.Resolve<IPelranorOutlookConfig>();
            // The configuration is a registered instance, so the flag set here is the one the view
            // model is expected to see on its next answer.
            config.IsAdminMode = true;
            Assert.True(shell.IsAdminModeEnabled(Selection()));
            config.IsAdminMode = false;
            Assert.False(shell.IsAdminModeEnabled(Selection()));
        }

        [Fact]
        public void ResetPutsArchivedAndInProgressMailsBackToANote()
        {
            var shell = Modules.Create(null).Resolve<IShellViewModel>();
            var selection = Selection("IPM.Note.pelranor.Archived", "IPM.Note.pelranor.ArchivingProgress", "IPM.Note.Other");

            // Archived and in-progress mails are expected to go back to IPM.Note and be saved once
            // each, while IPM.Note.Other is left unsaved.
            shell.ResetEmail(selection);

            var mails = new List<OutlookMailItem>();
            // The items come back as objects and are cast to the in-memory mail type to read
            // MessageClass and SaveCount.
            foreach (OutlookMailItem mail in selection.GetSelectedEmailItems())
            {
                mails.Add(mail);
            }

            Assert.Equal(new[] { "IPM.Note", "IPM.Note", "IPM.Note.Other" }, mails.ConvertAll(m => m.MessageClass));
            Assert.Equal(new[] { 1, 1, 0 }, mails.ConvertAll(m => m.SaveCount));
        }

        [Fact]
        public void StringsAreAnsweredFromTheModuleStringsAndAMissingKeyGivesNull()
        {
            var resources = Modules.Create(null).Resolve<IGetResourceService>();

            // A known key is expected to give its text, and an unknown key null rather than an
            // exception.
            Assert.Equal("The key is not valid.", resources.GetString("KeyNotValid"));
            Assert.Null(resources.GetString("NoSuchKey"));
        }
    }
}
