/*
 * Wraps an encryption key configuration element so a view can bind to its name and deletability.
 * It also hands back the element itself for code that acts on the chosen key.
 */
using pelranor.Outlook.Common.Config;

namespace pelranor.Outlook.UI.DataViewModel
{
    public class EncryptionKeyDataViewModel
    {
        /// <summary>
        /// Held by reference, so both properties read the element's current values on each access
        /// rather than a snapshot.
        /// </summary>
        private IEncryptionKeyElement encryptionKeyElement;

        public EncryptionKeyDataViewModel(IEncryptionKeyElement encryptionKeyElement)
        {
            this.encryptionKeyElement = encryptionKeyElement;
        }

        public bool CanBeDeleted
        {
            get { return this.encryptionKeyElement.CanBeDeleted; }
        }

        public string Name
        {
            get { return this.encryptionKeyElement.Name; }
        }

        public IEncryptionKeyElement EncryptionKeyElement
        {
            get { return encryptionKeyElement; }
        }
    }
}
