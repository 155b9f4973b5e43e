// Stand-in for the VSTO runtime (Microsoft.Office.Tools.*), which no registry serves: the base classes that the
// add-in's ThisAddIn, ribbon and form region collections and form regions derive from, and the three calls Office makes on an
// add-in (ask for its ribbon, start it, shut it down). Plain: it hosts nothing itself.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Office.Core;

namespace Microsoft.Office.Tools
{
    public abstract class AddInBase
    {
        public event EventHandler Startup;

        public event EventHandler Shutdown;

        /// <summary>What Office calls first, for the customUI of the add-in.</summary>
        public IRibbonExtensibility RequestRibbon() => this.CreateRibbonExtensibilityObject();

        /// <summary>What Office calls once the add-in is loaded.</summary>
        public void Start()
        {
            this.Initialize();
            this.Startup?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>What Office calls when it closes.</summary>
        public void Stop() => this.Shutdown?.Invoke(this, EventArgs.Empty);

        protected virtual void Initialize()
        {
        }

        protected virtual IRibbonExtensibility CreateRibbonExtensibilityObject() => null;
    }
}

namespace Microsoft.Office.Tools.Ribbon
{
    public class RibbonFactory
    {
    }

    public abstract class RibbonCollectionBase
    {
        protected RibbonCollectionBase(RibbonFactory factory)
        {
        }

        /// <summary>One ribbon collection serves every window here.</summary>
        protected T GetRibbonContextCollection<T>(object context) where T : RibbonCollectionBase => (T)this;
    }
}

namespace Microsoft.Office.Tools.Outlook
{
    public interface IFormRegion
    {
    }

    /// <summary>A form region: a WinForms control that Outlook shows in a mail of its message class.</summary>
    public abstract class FormRegionBase : System.Windows.Forms.UserControl, IFormRegion
    {
    }

    public abstract class FormRegionCollectionBase : ReadOnlyCollection<IFormRegion>
    {
        protected FormRegionCollectionBase(IList<IFormRegion> list)
            : base(list)
        {
        }
    }
}
