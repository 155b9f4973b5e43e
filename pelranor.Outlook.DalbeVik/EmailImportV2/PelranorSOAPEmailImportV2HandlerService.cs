#pragma warning disable 1591

namespace pelranor.Outlook.DalbeVik.EmailImportV2 {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using System.Threading;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="PelranorSOAPEmailImportV2SoapBinding", Namespace="https://service.example/Pelranor/SOAP/EmailImportV2")]
    public partial class PelranorSOAPEmailImportV2HandlerService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback import_messageOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public PelranorSOAPEmailImportV2HandlerService() {
            this.Url = global::pelranor.Outlook.DalbeVik.Properties.Settings.Default.pelranor_Outlook_DalbeVik_EmailImportV2_PelranorSOAPEmailImportV2HandlerService;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event import_messageCompletedEventHandler import_messageCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("https://service.example/Pelranor/SOAP/EmailImportV2#import_message", RequestNamespace="https://service.example/Pelranor/SOAP/EmailImportV2", ResponseNamespace="https://service.example/Pelranor/SOAP/EmailImportV2")]
        [return: System.Xml.Serialization.SoapElementAttribute("import_messageReturn")]
        public string import_message(string customer, string fixedkey, string from, string to, string subject, string body, string messageDirection, string messageDate, [System.Xml.Serialization.SoapElementAttribute(DataType="base64Binary")] byte[] attach1File, string attach1FileName, string attach1Mime, [System.Xml.Serialization.SoapElementAttribute(DataType="base64Binary")] byte[] attach2File, string attach2FileName, string attach2Mime, [System.Xml.Serialization.SoapElementAttribute(DataType="base64Binary")] byte[] attach3File, string attach3FileName, string attach3Mime, [System.Xml.Serialization.SoapElementAttribute(DataType="base64Binary")] byte[] attach4File, string attach4FileName, string attach4Mime, [System.Xml.Serialization.SoapElementAttribute(DataType="base64Binary")] byte[] attach5File, string attach5FileName, string attach5Mime, [System.Xml.Serialization.SoapElementAttribute(DataType="base64Binary")] byte[] attach6File, string attach6FileName, string attach6Mime, [System.Xml.Serialization.SoapElementAttribute(DataType="base64Binary")] byte[] attach7File, string attach7FileName, string attach7Mime, [System.Xml.Serialization.SoapElementAttribute(DataType="base64Binary")] byte[] attach8File, string attach8FileName, string attach8Mime, [System.Xml.Serialization.SoapElementAttribute(DataType="base64Binary")] byte[] attach9File, string attach9FileName, string attach9Mime, [System.Xml.Serialization.SoapElementAttribute(DataType="base64Binary")] byte[] attach10File, string attach10FileName, string attach10Mime, [System.Xml.Serialization.SoapElementAttribute(DataType="base64Binary")] byte[] attach11File, string attach11FileName, string attach11Mime, [System.Xml.Serialization.SoapElementAttribute(DataType="base64Binary")] byte[] attach12File, string attach12FileName, string attach12Mime, [System.Xml.Serialization.SoapElementAttribute(DataType="base64Binary")] byte[] attach13File, string attach13FileName, string attach13Mime, [System.Xml.Serialization.SoapElementAttribute(DataType="base64Binary")] byte[] attach14File, string attach14FileName, string attach14Mime, [System.Xml.Serialization.SoapElementAttribute(DataType="base64Binary")] byte[] attach15File, string attach15FileName, string attach15Mime, [System.Xml.Serialization.SoapElementAttribute(DataType="base64Binary")] byte[] attach16File, string attach16FileName, string attach16Mime, [System.Xml.Serialization.SoapElementAttribute(DataType="base64Binary")] byte[] attach17File, string attach17FileName, string attach17Mime, [System.Xml.Serialization.SoapElementAttribute(DataType="base64Binary")] byte[] attach18File, string attach18FileName, string attach18Mime, [System.Xml.Serialization.SoapElementAttribute(DataType="base64Binary")] byte[] attach19File, string attach19FileName, string attach19Mime, [System.Xml.Serialization.SoapElementAttribute(DataType="base64Binary")] byte[] attach20File, string attach20FileName, string attach20Mime) {
            object[] results = this.Invoke("import_message", new object[] {
                        customer,
                        fixedkey,
                        from,
                        to,
                        subject,
                        body,
                        messageDirection,
                        messageDate,
                        attach1File,
                        attach1FileName,
                        attach1Mime,
                        attach2File,
                        attach2FileName,
                        attach2Mime,
                        attach3File,
                        attach3FileName,
                        attach3Mime,
                        attach4File,
                        attach4FileName,
                        attach4Mime,
                        attach5File,
                        attach5FileName,
                        attach5Mime,
                        attach6File,
                        attach6FileName,
                        attach6Mime,
                        attach7File,
                        attach7FileName,
                        attach7Mime,
                        attach8File,
                        attach8FileName,
                        attach8Mime,
                        attach9File,
                        attach9FileName,
                        attach9Mime,
                        attach10File,
                        attach10FileName,
                        attach10Mime,
                        attach11File,
                        attach11FileName,
                        attach11Mime,
                        attach12File,
                        attach12FileName,
                        attach12Mime,
                        attach13File,
                        attach13FileName,
                        attach13Mime,
                        attach14File,
                        attach14FileName,
                        attach14Mime,
                        attach15File,
                        attach15FileName,
                        attach15Mime,
                        attach16File,
                        attach16FileName,
                        attach16Mime,
                        attach17File,
                        attach17FileName,
                        attach17Mime,
                        attach18File,
                        attach18FileName,
                        attach18Mime,
                        attach19File,
                        attach19FileName,
                        attach19Mime,
                        attach20File,
                        attach20FileName,
                        attach20Mime});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void import_messageAsync(string customer, string fixedkey, string from, string to, string subject, string body, string messageDirection, string messageDate, byte[] attach1File, string attach1FileName, string attach1Mime, byte[] attach2File, string attach2FileName, string attach2Mime, byte[] attach3File, string attach3FileName, string attach3Mime, byte[] attach4File, string attach4FileName, string attach4Mime, byte[] attach5File, string attach5FileName, string attach5Mime, byte[] attach6File, string attach6FileName, string attach6Mime, byte[] attach7File, string attach7FileName, string attach7Mime, byte[] attach8File, string attach8FileName, string attach8Mime, byte[] attach9File, string attach9FileName, string attach9Mime, byte[] attach10File, string attach10FileName, string attach10Mime, byte[] attach11File, string attach11FileName, string attach11Mime, byte[] attach12File, string attach12FileName, string attach12Mime, byte[] attach13File, string attach13FileName, string attach13Mime, byte[] attach14File, string attach14FileName, string attach14Mime, byte[] attach15File, string attach15FileName, string attach15Mime, byte[] attach16File, string attach16FileName, string attach16Mime, byte[] attach17File, string attach17FileName, string attach17Mime, byte[] attach18File, string attach18FileName, string attach18Mime, byte[] attach19File, string attach19FileName, string attach19Mime, byte[] attach20File, string attach20FileName, string attach20Mime) {
            this.import_messageAsync(customer, fixedkey, from, to, subject, body, messageDirection, messageDate, attach1File, attach1FileName, attach1Mime, attach2File, attach2FileName, attach2Mime, attach3File, attach3FileName, attach3Mime, attach4File, attach4FileName, attach4Mime, attach5File, attach5FileName, attach5Mime, attach6File, attach6FileName, attach6Mime, attach7File, attach7FileName, attach7Mime, attach8File, attach8FileName, attach8Mime, attach9File, attach9FileName, attach9Mime, attach10File, attach10FileName, attach10Mime, attach11File, attach11FileName, attach11Mime, attach12File, attach12FileName, attach12Mime, attach13File, attach13FileName, attach13Mime, attach14File, attach14FileName, attach14Mime, attach15File, attach15FileName, attach15Mime, attach16File, attach16FileName, attach16Mime, attach17File, attach17FileName, attach17Mime, attach18File, attach18FileName, attach18Mime, attach19File, attach19FileName, attach19Mime, attach20File, attach20FileName, attach20Mime, null);
        }

        /// <remarks/>
        public void import_messageAsync(string customer, string fixedkey, string from, string to, string subject, string body, string messageDirection, string messageDate, byte[] attach1File, string attach1FileName, string attach1Mime, byte[] attach2File, string attach2FileName, string attach2Mime, byte[] attach3File, string attach3FileName, string attach3Mime, byte[] attach4File, string attach4FileName, string attach4Mime, byte[] attach5File, string attach5FileName, string attach5Mime, byte[] attach6File, string attach6FileName, string attach6Mime, byte[] attach7File, string attach7FileName, string attach7Mime, byte[] attach8File, string attach8FileName, string attach8Mime, byte[] attach9File, string attach9FileName, string attach9Mime, byte[] attach10File, string attach10FileName, string attach10Mime, byte[] attach11File, string attach11FileName, string attach11Mime, byte[] attach12File, string attach12FileName, string attach12Mime, byte[] attach13File, string attach13FileName, string attach13Mime, byte[] attach14File, string attach14FileName, string attach14Mime, byte[] attach15File, string attach15FileName, string attach15Mime, byte[] attach16File, string attach16FileName, string attach16Mime, byte[] attach17File, string attach17FileName, string attach17Mime, byte[] attach18File, string attach18FileName, string attach18Mime, byte[] attach19File, string attach19FileName, string attach19Mime, byte[] attach20File, string attach20FileName, string attach20Mime, object userState) {
            if ((this.import_messageOperationCompleted == null)) {
                this.import_messageOperationCompleted = new System.Threading.SendOrPostCallback(this.Onimport_messageOperationCompleted);
            }
            this.InvokeAsync("import_message", new object[] {
                        customer,
                        fixedkey,
                        from,
                        to,
                        subject,
                        body,
                        messageDirection,
                        messageDate,
                        attach1File,
                        attach1FileName,
                        attach1Mime,
                        attach2File,
                        attach2FileName,
                        attach2Mime,
                        attach3File,
                        attach3FileName,
                        attach3Mime,
                        attach4File,
                        attach4FileName,
                        attach4Mime,
                        attach5File,
                        attach5FileName,
                        attach5Mime,
                        attach6File,
                        attach6FileName,
                        attach6Mime,
                        attach7File,
                        attach7FileName,
                        attach7Mime,
                        attach8File,
                        attach8FileName,
                        attach8Mime,
                        attach9File,
                        attach9FileName,
                        attach9Mime,
                        attach10File,
                        attach10FileName,
                        attach10Mime,
                        attach11File,
                        attach11FileName,
                        attach11Mime,
                        attach12File,
                        attach12FileName,
                        attach12Mime,
                        attach13File,
                        attach13FileName,
                        attach13Mime,
                        attach14File,
                        attach14FileName,
                        attach14Mime,
                        attach15File,
                        attach15FileName,
                        attach15Mime,
                        attach16File,
                        attach16FileName,
                        attach16Mime,
                        attach17File,
                        attach17FileName,
                        attach17Mime,
                        attach18File,
                        attach18FileName,
                        attach18Mime,
                        attach19File,
                        attach19FileName,
                        attach19Mime,
                        attach20File,
                        attach20FileName,
                        attach20Mime}, this.import_messageOperationCompleted, userState);
        }
        
        private void Onimport_messageOperationCompleted(object arg) {
            if ((this.import_messageCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.import_messageCompleted(this, new import_messageCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class import_messageCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal import_messageCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void import_messageCompletedEventHandler(object sender, import_messageCompletedEventArgs e);
}

#pragma warning restore 1591
