using System.Collections.Generic;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools.Outlook;
using pelranor.Outlook.AddIn;
using Explorer = Microsoft.Office.Interop.Outlook.Explorer;
using RibbonFactory = Microsoft.Office.Tools.Ribbon.RibbonFactory;

namespace pelranor.Outlook.AddIn
{
    /// <summary>
    /// Manages the set of ribbons defined in this project, and handles the activation of Ribbon instances based on the Inspector object.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "12.0.0.0")]
    internal sealed class ThisRibbonCollection : Microsoft.Office.Tools.Ribbon.RibbonCollectionBase
    {
        internal ThisRibbonCollection(RibbonFactory factory)
        : base(factory)
        {
        }

        internal ThisRibbonCollection this[global::Microsoft.Office.Interop.Outlook.Inspector inspector]
        {
            get
            {
                return GetRibbonContextCollection<ThisRibbonCollection>(inspector);
            }
        }

        internal ThisRibbonCollection this[global::Microsoft.Office.Interop.Outlook.Explorer explorer]
        {
            get
            {
                return GetRibbonContextCollection<ThisRibbonCollection>(explorer);
            }
        }
    }

    /// <summary>
    /// A collection of form regions associated with a top-level window (Inspector or Explorer).
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    internal sealed class WindowFormRegionCollection : Microsoft.Office.Tools.Outlook.FormRegionCollectionBase
    {
        /// <summary>
        /// The form region this collection was derived from.
        /// </summary>
        internal pelranorEmailArchivedFormRegion pelranorEmailArchivedFormRegion
        {
            get
            {
                foreach (Microsoft.Office.Tools.Outlook.IFormRegion formRegion in this)
                {
                    if (formRegion.GetType() == typeof(pelranorEmailArchivedFormRegion))
                    {
                        return (pelranorEmailArchivedFormRegion)formRegion;
                    }
                }
                return null;
            }
        }

        internal pelranorEmailArchivingProgressFormRegion pelranorEmailArchivingProgressFormRegion
        {
            get
            {
                foreach (Microsoft.Office.Tools.Outlook.IFormRegion formRegion in this)
                {
                    if (formRegion.GetType() == typeof(pelranorEmailArchivingProgressFormRegion))
                    {
                        return (pelranorEmailArchivingProgressFormRegion)formRegion;
                    }
                }
                return null;
            }
        }

        public WindowFormRegionCollection(IList<Microsoft.Office.Tools.Outlook.IFormRegion> list)
            : base(list)
        {
        }

    }

    /// <summary>
    /// Manages the form regions defined in this project. Handles the activation of form regions based on the appropriate object.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    internal sealed class ThisFormRegionCollection : Microsoft.Office.Tools.Outlook.FormRegionCollectionBase
    {
        public ThisFormRegionCollection(IList<Microsoft.Office.Tools.Outlook.IFormRegion> list)
            : base(list)
        {
        }

        /// <summary>
        /// Gets the form region collection for the specified window.
        /// </summary>
        /// <param name="explorer">The explorer instance to look up form region collection for.</param>
        /// <returns>The form region collection for the specified window, or null if none is found.</returns>
        internal WindowFormRegionCollection this[Explorer explorer]
        {
            get
            {
                return (WindowFormRegionCollection)Globals.ThisAddIn.GetFormRegions(explorer, typeof(WindowFormRegionCollection));
            }
        }

        /// <summary>
        /// Gets the form region collection for the specified window.
        /// </summary>
        /// <param name="inspector">The inspector instance to look up form region collection for.</param>
        /// <returns>The form region collection for the specified window, or null if none is found.</returns>
        internal WindowFormRegionCollection this[Inspector inspector]
        {
            get
            {
                return (WindowFormRegionCollection)Globals.ThisAddIn.GetFormRegions(inspector, typeof(WindowFormRegionCollection));
            }
        }
    }
}
