// Stand-in for Enterprise Library 6's configuration types (Common.Configuration and the logging
// settings): real System.Configuration elements, collections keyed by name, and the
// `loggingConfiguration` section with its trace listeners.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Xml;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    public class NamedConfigurationElement : ConfigurationElement
    {
        [ConfigurationProperty("name", IsKey = true, IsRequired = true)]
        public string Name
        {
            get { return (string)this["name"]; }
            set { this["name"] = value; }
        }
    }

    public class NamedElementCollection<T> : ConfigurationElementCollection, IEnumerable<T>
        where T : NamedConfigurationElement, new()
    {
        public void Add(T element) => this.BaseAdd(element, true);

        public void Clear() => this.BaseClear();

        public bool Contains(T element) => this.BaseIndexOf(element) >= 0;

        public T Get(string name) => (T)this.BaseGet(name);

        public void Remove(string name) => this.BaseRemove(name);

        public new IEnumerator<T> GetEnumerator() => this.Items().GetEnumerator();

        IEnumerator<T> IEnumerable<T>.GetEnumerator() => this.GetEnumerator();

        protected override ConfigurationElement CreateNewElement() => new T();

        protected override object GetElementKey(ConfigurationElement element) => ((T)element).Name;

        private IEnumerable<T> Items()
        {
            var enumerator = base.GetEnumerator();
            while (enumerator.MoveNext())
            {
                yield return (T)enumerator.Current;
            }
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.Logging.Configuration
{
    using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

    public class TraceListenerData : NamedConfigurationElement
    {
        [ConfigurationProperty("type")]
        public string TypeName => (string)this["type"];

        [ConfigurationProperty("listenerDataType")]
        public string ListenerDataTypeName => (string)this["listenerDataType"];

        internal void Read(XmlReader reader) => this.DeserializeElement(reader, false);

        /// <summary>
        /// Accepts and drops undeclared attributes such as rollSizeKB or formatter, which the
        /// library's listener data classes read as properties.
        /// </summary>
        protected override bool OnDeserializeUnrecognizedAttribute(string name, string value) => true;
    }

    public class RollingFlatFileTraceListenerData : TraceListenerData
    {
        [ConfigurationProperty("fileName", DefaultValue = "rolling.log")]
        public string FileName
        {
            get { return (string)this["fileName"]; }
            set { this["fileName"] = value; }
        }
    }

    /// <summary>Creates each listener as the type that its listenerDataType names.</summary>
    public class TraceListenerDataCollection : NamedElementCollection<TraceListenerData>
    {
        private Queue<Type> parentListenerTypes;

        public TraceListenerDataCollection()
        {
            this.AddElementName = "listener-data";
        }

        /// <summary>
        /// A per-user configuration starts from the application's listeners: each copy that the base
        /// creates is made as the type of the listener it copies.
        /// </summary>
        protected override void Reset(ConfigurationElement parentElement)
        {
            this.parentListenerTypes = new Queue<Type>(((TraceListenerDataCollection)parentElement).Select(listener => listener.GetType()));
            base.Reset(parentElement);
            this.parentListenerTypes = null;
        }

        protected override ConfigurationElement CreateNewElement() =>
            this.parentListenerTypes?.Count > 0 ? (ConfigurationElement)Activator.CreateInstance(this.parentListenerTypes.Dequeue()) : base.CreateNewElement();

        protected override bool OnDeserializeUnrecognizedElement(string elementName, XmlReader reader)
        {
            if (elementName != "add")
            {
                return base.OnDeserializeUnrecognizedElement(elementName, reader);
            }
            var dataType = reader.GetAttribute("listenerDataType") ?? string.Empty;
            // Only RollingFlatFileTraceListenerData is told apart, by a substring of
            // listenerDataType. Any other listener becomes a plain TraceListenerData, whereas the
            // library creates the type that listenerDataType names.
            var element = dataType.Contains(nameof(RollingFlatFileTraceListenerData)) ? new RollingFlatFileTraceListenerData() : new TraceListenerData();
            element.Read(reader);
            this.Add(element);
            return true;
        }
    }

    public class LoggingSettings : ConfigurationSection
    {
        [ConfigurationProperty("listeners")]
        public TraceListenerDataCollection TraceListeners => (TraceListenerDataCollection)this["listeners"];

        protected override bool OnDeserializeUnrecognizedAttribute(string name, string value) => true;

        /// <summary>
        /// Skips every other child element, such as formatters and categorySources, and accepts
        /// unknown attributes. The library's LoggingSettings reads these into its own properties.
        /// </summary>
        protected override bool OnDeserializeUnrecognizedElement(string elementName, XmlReader reader)
        {
            reader.Skip();
            return true;
        }
    }
}
