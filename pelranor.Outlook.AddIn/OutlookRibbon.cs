/*
 * Supplies the Ribbon XML and answers Office's ribbon callbacks by forwarding each one to the
 * shell view model. GetCustomUI returns the embedded OutlookRibbon.xml. Office then calls
 * Ribbon_Load, which keeps the IRibbonUI so RefreshRibbon can invalidate the ribbon and make
 * Office query the enabled, label and image callbacks again. Most callbacks wrap the control in a
 * selected-email handler from SelectedEmailHandlerFactory, while label callbacks pass the control
 * itself. Every callback releases the control's COM reference after the view model has used it.
 */
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using _prironor.OutlookIntegration.Email;
using Microsoft.Office.Core;
using pelranor.Outlook.Common.ViewModels;

namespace pelranor.Outlook.AddIn
{
    [ComVisible(true)]
    public partial class OutlookRibbon : IRibbonExtensibility
    {
        #region Fields

        private IRibbonUI ribbon;

        #endregion Fields

        #region Constructors, Destructors

        public OutlookRibbon(IShellViewModel viewModel)
        {
            // Every callback dereferences shellViewModel, so a null view model would make each of
            // them throw.
            shellViewModel = viewModel;
        }

        #endregion Constructors, Destructors

        #region Methods

        #region Public

        /// <summary>
        /// The ribbonID is ignored, so the same XML is returned for every ribbon Office asks for.
        /// The resource name is matched without regard to case, and the result is null if no
        /// resource matches.
        /// </summary>
        public string GetCustomUI(string ribbonID)
        {
            return GetResourceText("pelranor.Outlook.AddIn.OutlookRibbon.xml");
        }

        public void Ribbon_Load(IRibbonUI ribbonUI)
        {
            // Until Office calls this, ribbon stays null and RefreshRibbon does nothing.
            ribbon = ribbonUI;
        }

        #region Callbackfunctions:

        //
        // --------------------------------------Export Email Fast Track Button -------------------------------
        //
        public void ExportEmailFastTrackClick(IRibbonControl control)
        {
            shellViewModel.ExportEmailFastTrack(SelectedEmailHandlerFactory.Create(control));
            // ReleaseComObject decrements the runtime callable wrapper's count, so the handler
            // must not keep the control for use after this call returns.
            Marshal.ReleaseComObject(control);
        }

        //
        // --------------------------------------Export Email Wizard Button -------------------------------
        //
        public void ExportEmailWizardClick(IRibbonControl control)
        {
            shellViewModel.ExportEmailWizard(SelectedEmailHandlerFactory.Create(control));
            Marshal.ReleaseComObject(control);
        }

        //
        // --------------------------------- Export Email Wizard and Fast Track Buttons enabled ---------------------------
        //

        public bool CanExportEmailFromList(IRibbonControl control)
        {
            // The result is computed before the release so that the control is still usable while
            // the view model inspects it.
            bool isEnabled = shellViewModel.ListExportButtonEnabled(SelectedEmailHandlerFactory.Create(control));
            Marshal.ReleaseComObject(control);
            return isEnabled;
        }

        public bool CanExportEmailFromItem(IRibbonControl control)
        {
            bool isEnabled = shellViewModel.ItemExportButtonEnabled(SelectedEmailHandlerFactory.Create(control));
            Marshal.ReleaseComObject(control);
            return isEnabled;
        }

        public string ExportEmailWizardLabel(IRibbonControl control)
        {
            // Label callbacks hand the raw control to the view model, which reads it before the
            // release below.
            string name = shellViewModel.GetExportButtonWizardLabel(control);
            Marshal.ReleaseComObject(control);
            return name;
        }

        public string ExportEmailFastTrackLabel(IRibbonControl control)
        {
            string name = shellViewModel.GetExportButtonFastTrackLabel(control);
            Marshal.ReleaseComObject(control);
            return name;
        }

        public string ExportGroupLabel(IRibbonControl control)
        {
            string name = shellViewModel.GetGroupLabel(control);
            Marshal.ReleaseComObject(control);
            return name;
        }

        public string ExportEmailContextMenuFastTrackLabel(IRibbonControl control)
        {
            string name = shellViewModel.GetContextMenuButtonFastTrackLabel(control);
            Marshal.ReleaseComObject(control);
            return name;
        }

        public string ExportEmailContextMenuWizardLabel(IRibbonControl control)
        {
            string name = shellViewModel.GetContextMenuButtonWizardLabel(control);
            Marshal.ReleaseComObject(control);
            return name;
        }

        public Bitmap ExportMailFastTrackImage(IRibbonControl control)
        {
            Bitmap image = shellViewModel.GetExportMailFastTrackImage(SelectedEmailHandlerFactory.Create(control));
            Marshal.ReleaseComObject(control);
            return image;
        }

        public Bitmap ExportMailWizardImage(IRibbonControl control)
        {
            Bitmap image = shellViewModel.GetExportMailWizardImage(SelectedEmailHandlerFactory.Create(control));
            Marshal.ReleaseComObject(control);
            return image;
        }

        // -------------------Reset Email Button --------------------------------
        public void ResetEmailClick(IRibbonControl control)
        {
            shellViewModel.ResetEmail(SelectedEmailHandlerFactory.Create(control));
            Marshal.ReleaseComObject(control);
        }

        public bool CanResetEmail(IRibbonControl control)
        {
            bool isEnabled = shellViewModel.ResetEmailButtonEnabled(SelectedEmailHandlerFactory.Create(control));
            Marshal.ReleaseComObject(control);
            return isEnabled;
        }

        public bool IsAdminMode(IRibbonControl control)
        {
            bool isAdminModeEnabled = shellViewModel.IsAdminModeEnabled(SelectedEmailHandlerFactory.Create(control));
            Marshal.ReleaseComObject(control);
            return isAdminModeEnabled;
        }

        public string AdminToolContextMenuButtonLabel(IRibbonControl control)
        {
            string name = shellViewModel.GetAdminToolContextMenuButtonLabel(control);
            Marshal.ReleaseComObject(control);
            return name;
        }

        public string ResetEmailButtonLabel(IRibbonControl control)
        {
            string name = shellViewModel.GetResetEmailButtonLabel(control);
            Marshal.ReleaseComObject(control);
            return name;
        }

        public Bitmap ResetEmailImage(IRibbonControl control)
        {
            Bitmap image = shellViewModel.GetResetEmailImage(SelectedEmailHandlerFactory.Create(control));
            Marshal.ReleaseComObject(control);
            return image;
        }

        #endregion Callbackfunctions

        public void RefreshRibbon()
        {
            // Invalidate marks all controls stale so Office calls their callbacks again; the null
            // check covers calls made before Ribbon_Load.
            ribbon?.Invalidate();
        }

        #endregion Public

        #region Private

        /// <summary>
        /// Walks the manifest resource names instead of opening the stream directly by name, so the
        /// comparison can ignore case. The first matching resource is read in full as text, using
        /// StreamReader's default UTF-8 decoding with byte-order-mark detection.
        /// </summary>
        private static string GetResourceText(string resourceName)
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            string[] resourceNames = asm.GetManifestResourceNames();
            foreach (string t in resourceNames)
            {
                if (string.Compare(resourceName, t, System.StringComparison.OrdinalIgnoreCase) == 0)
                {
                    using (StreamReader resourceReader = new StreamReader(asm.GetManifestResourceStream(t)))
                    {
                        if (resourceReader != null)
                        {
                            return resourceReader.ReadToEnd();
                        }
                    }
                }
            }
            // Null means no embedded resource matched, and GetCustomUI passes that null on to
            // Office.
            return null;
        }

        #endregion Private

        #endregion Methods
    }
}
