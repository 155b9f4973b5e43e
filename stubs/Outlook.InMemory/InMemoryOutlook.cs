// Stand-in for Outlook (the host program, not rebuilt): an in-memory Outlook whose classes implement the
// interop interfaces declared in _prironor, so that the add-in's own code runs on it: the application with its
// active explorer, its selection and its SelectionChange, the loaded ribbon, the Options dialog's pages, inspectors, mail items with sender, recipients, send-using account,
// attachments whose bytes come through the PropertyAccessor, user properties, Save and SaveAs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;

namespace Outlook.InMemory
{
    public class OutlookApplication : Application
    {
        public OutlookExplorer ActiveExplorer { get; } = new OutlookExplorer();

        /// <summary>The window ActiveWindow gives: the active explorer unless set otherwise.</summary>
        public object Window { get; set; }

        public object ActiveWindow() => this.Window ?? this.ActiveExplorer;

        public event ApplicationEvents_11_OptionsPagesAddEventHandler OptionsPagesAdd;

        /// <summary>Opens the Options dialog: gives the pages the add-ins added, with their titles.</summary>
        public OutlookPropertyPages OpenOptions()
        {
            var pages = new OutlookPropertyPages();
            this.OptionsPagesAdd?.Invoke(pages);
            return pages;
        }
    }

    public class OutlookPropertyPages : Dictionary<string, object>, PropertyPages
    {
        public void Add(object Page, string Title) => this[Title] = Page;
    }

    public class OutlookExplorer : Explorer
    {
        public OutlookSelection Items { get; } = new OutlookSelection();

        public Selection Selection => this.Items;

        public event ExplorerEvents_10_SelectionChangeEventHandler SelectionChange;

        /// <summary>The user selects these items instead of the current ones.</summary>
        public void Select(params object[] items)
        {
            this.Items.Items.Clear();
            this.Items.Items.AddRange(items);
            this.SelectionChange?.Invoke();
        }
    }

    public class OutlookSelection : Selection
    {
        public List<object> Items { get; } = new List<object>();

        public int Count => this.Items.Count;

        public IEnumerator GetEnumerator() => this.Items.GetEnumerator();
    }

    public class OutlookInspector : Inspector
    {
        public object CurrentItem { get; set; }
    }

    /// <summary>The loaded ribbon as Office hands it to the onLoad callback; counts the invalidations.</summary>
    public class OutlookRibbonUI : IRibbonUI
    {
        public int Invalidations { get; private set; }

        public void Invalidate() => this.Invalidations++;
    }

    /// <summary>A ribbon control as Office hands it to a callback: its context is the window or selection.</summary>
    public class RibbonControl : IRibbonControl
    {
        public object Context { get; set; }
    }

    public class OutlookPropertyAccessor : PropertyAccessor
    {
        public Dictionary<string, object> Properties { get; } = new Dictionary<string, object>();

        public int Reads { get; private set; }

        public dynamic GetProperty(string SchemaName)
        {
            this.Reads++;
            return this.Properties.TryGetValue(SchemaName, out var value) ? value : throw new COMExceptionStandIn($"The property \"{SchemaName}\" is unknown.");
        }
    }

    public class COMExceptionStandIn : System.Runtime.InteropServices.COMException
    {
        public COMExceptionStandIn(string message)
            : base(message)
        {
        }
    }

    public class OutlookExchangeUser : ExchangeUser
    {
        public string PrimarySmtpAddress { get; set; }
    }

    public class OutlookAddressEntry : AddressEntry
    {
        public string Address { get; set; }

        /// <summary>"SMTP" or "EX".</summary>
        public string Type { get; set; } = "SMTP";

        public OlAddressEntryUserType AddressEntryUserType { get; set; } = OlAddressEntryUserType.olSmtpAddressEntry;

        public OutlookExchangeUser ExchangeUser { get; set; }

        public OutlookPropertyAccessor Properties { get; } = new OutlookPropertyAccessor();

        public PropertyAccessor PropertyAccessor => this.Properties;

        public ExchangeUser GetExchangeUser() => this.ExchangeUser;

        public static OutlookAddressEntry Smtp(string address) => new OutlookAddressEntry { Address = address };
    }

    public class OutlookRecipient : Recipient
    {
        public AddressEntry AddressEntry { get; set; }
    }

    public class OutlookRecipients : List<OutlookRecipient>, Recipients
    {
    }

    public class OutlookAccount : Account
    {
        public string SmtpAddress { get; set; }
    }

    public class OutlookAttachment : Attachment
    {
        public const string DataProperty = "http://schemas.microsoft.com/mapi/proptag/0x37010102";

        public OutlookAttachment(string fileName, byte[] data)
        {
            this.FileName = fileName;
            this.Properties.Properties[DataProperty] = data;
        }

        public string FileName { get; }

        public OutlookPropertyAccessor Properties { get; } = new OutlookPropertyAccessor();

        public PropertyAccessor PropertyAccessor => this.Properties;
    }

    public class OutlookAttachments : List<OutlookAttachment>, Attachments
    {
    }

    public class OutlookUserProperty : UserProperty
    {
        public object Value { get; set; }
    }

    public class OutlookUserProperties : UserProperties
    {
        public Dictionary<string, OutlookUserProperty> Items { get; } = new Dictionary<string, OutlookUserProperty>();

        public UserProperty this[object Index] => this.Items.TryGetValue(Index as string ?? string.Empty, out var property) ? property : null;

        public UserProperty Add(string Name, OlUserPropertyType Type, object AddToFolderFields, object DisplayFormat)
        {
            if (!this.Items.TryGetValue(Name, out var property))
            {
                this.Items[Name] = property = new OutlookUserProperty();
            }
            return property;
        }

        public IEnumerator GetEnumerator() => this.Items.Values.GetEnumerator();
    }

    public class OutlookMailItem : MailItem
    {
        public OutlookAttachments AttachmentList { get; } = new OutlookAttachments();

        public OutlookRecipients RecipientList { get; } = new OutlookRecipients();

        public OutlookUserProperties UserPropertyList { get; } = new OutlookUserProperties();

        public Attachments Attachments => this.AttachmentList;

        public string Body { get; set; }

        public string MessageClass { get; set; } = "IPM.Note";

        public string Subject { get; set; }

        public UserProperties UserProperties => this.UserPropertyList;

        public int SaveCount { get; private set; }

        public string ReceivedByName { get; set; }

        public Recipients Recipients => this.RecipientList;

        public DateTime SentOn { get; set; } = DateTime.Now;

        public AddressEntry Sender { get; set; }

        public string EntryID { get; set; } = Guid.NewGuid().ToString("N");

        public Account SendUsingAccount { get; set; }

        public void Save() => this.SaveCount++;

        /// <summary>Writes the item's text (subject and body) to the path, whatever the format.</summary>
        public void SaveAs(string Path, object Type)
        {
            File.WriteAllText(Path, $"Subject: {this.Subject}{Environment.NewLine}{Environment.NewLine}{this.Body}");
        }

        public OutlookMailItem AddRecipient(AddressEntry entry)
        {
            this.RecipientList.Add(new OutlookRecipient { AddressEntry = entry });
            return this;
        }
    }
}
