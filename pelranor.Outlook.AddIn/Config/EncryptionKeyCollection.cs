/*
 * Exposes the named configuration collection of EncryptionKeyElement entries through
 * ICollection<IEncryptionKeyElement>, so code that only knows the interface can add, look up,
 * remove and enumerate keys. Each interface member converts between the interface and the concrete
 * element type and then delegates to the base collection's own members.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using pelranor.Outlook.Common.Config;

namespace pelranor.Outlook.AddIn.Config
{
    public class EncryptionKeyCollection : NamedElementCollection<EncryptionKeyElement>, ICollection<IEncryptionKeyElement>
    {
        #region Interface Implementations

        #region ICollection<IEncryptionKeyElement>

        /// <summary>
        /// Only concrete EncryptionKeyElement instances fit the base collection, so other
        /// implementations of the interface are not added.
        /// </summary>
        void ICollection<IEncryptionKeyElement>.Add(IEncryptionKeyElement item)
        {
            if (item is EncryptionKeyElement)
            {
                Add((EncryptionKeyElement)item);
            }
        }

        void ICollection<IEncryptionKeyElement>.Clear()
        {
            Clear();
        }

        bool ICollection<IEncryptionKeyElement>.Contains(IEncryptionKeyElement item)
        {
            EncryptionKeyElement element = item as EncryptionKeyElement;
            // Null or a different implementation returns false without reaching the base lookup.
            return element != null && this.Contains(element);
        }

        void ICollection<IEncryptionKeyElement>.CopyTo(IEncryptionKeyElement[] array, int arrayIndex)
        {
            try
            {
                // Copies into a temporary array of the concrete type first, because the base
                // CopyTo fills an EncryptionKeyElement[] rather than the interface array.
                EncryptionKeyElement[] convertedArray = new EncryptionKeyElement[Count];
                CopyTo(convertedArray, 0);
                convertedArray.CopyTo(array, arrayIndex);
            }
            catch
            {
            }
        }

        int ICollection<IEncryptionKeyElement>.Count => Count;

        bool ICollection<IEncryptionKeyElement>.IsReadOnly => IsReadOnly();

        bool ICollection<IEncryptionKeyElement>.Remove(IEncryptionKeyElement item)
        {
            // Removal is by name and reports whether an element had that name.
            bool found = Get(item.Name) != null;
            Remove(item.Name);
            return found;
        }

        IEnumerator<IEncryptionKeyElement> IEnumerable<IEncryptionKeyElement>.GetEnumerator()
        {
            // OfType enumerates through the non-generic IEnumerable member below, which delegates
            // to the base enumerator, so this member does not call itself.
            return this.OfType<IEncryptionKeyElement>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return base.GetEnumerator();
        }

        #endregion ICollection<IEncryptionKeyElement>

        #endregion Interface Implementations
    }
}
