// Stand-in for the Pelranor import service, a server that cannot be had here: a small SOAP 1.1 endpoint for
// import_message (RPC style, as the add-in's generated proxy calls it). It keeps every imported message with
// its attachments in memory and answers an empty string for a new message, or, for a message it already holds
// (same customer, from, to, subject and date), the relative link of that record, "/messages|id".
// Start: mono Pelranor.ImportService.exe http://localhost:8080/   (stops on Enter)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace Pelranor.ImportService
{
    public class ImportedAttachment
    {
        public byte[] Data { get; set; }

        public string FileName { get; set; }

        public string MimeType { get; set; }
    }

    public class ImportedMessage
    {
        public int Id { get; set; }

        public string Customer { get; set; }

        public string FixedKey { get; set; }

        public string From { get; set; }

        public string To { get; set; }

        public string Subject { get; set; }

        public string Body { get; set; }

        public string Direction { get; set; }

        public string Date { get; set; }

        public List<ImportedAttachment> Attachments { get; } = new List<ImportedAttachment>();
    }

    public sealed class ImportService : IDisposable
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Xsi = "http://www.w3.org/2001/XMLSchema-instance";

        private readonly HttpListener listener = new HttpListener();

        public ImportService(string prefix)
        {
            this.listener.Prefixes.Add(prefix);
        }

        public List<ImportedMessage> Messages { get; } = new List<ImportedMessage>();

        public static void Main(string[] args)
        {
            var prefix = args.Length > 0 ? args[0] : "http://localhost:8080/";
            using (var service = new ImportService(prefix))
            {
                service.Start();
                Console.WriteLine($"Pelranor import service stand-in listening on {prefix}; Enter stops it.");
                Console.ReadLine();
            }
        }

        public void Start()
        {
            this.listener.Start();
            new Thread(this.Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            this.listener.Close();
        }

        private void Serve()
        {
            while (this.listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = this.listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                string answer;
                try
                {
                    XElement call;
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    {
                        call = XDocument.Load(reader).Root.Element(Soap + "Body").Elements().First();
                    }

                    if (call.Name.LocalName != "import_message")
                    {
                        throw new InvalidOperationException($"Unknown operation {call.Name.LocalName}");
                    }

                    answer = Reply(call.Name.Namespace, "import_messageResponse", $"<import_messageReturn xsi:type=\"xsd:string\">{SecurityElement.Escape(this.Import(call))}</import_messageReturn>");
                }
                catch (Exception ex)
                {
                    answer = Fault(ex.Message);
                    context.Response.StatusCode = 500;
                }

                var bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private string Import(XElement call)
        {
            string Value(string name)
            {
                var element = call.Element(name);
                return element == null || (string)element.Attribute(Xsi + "nil") == "true" ? null : element.Value;
            }

            var message = new ImportedMessage
            {
                Customer = Value("customer"),
                FixedKey = Value("fixedkey"),
                From = Value("from"),
                To = Value("to"),
                Subject = Value("subject"),
                Body = Value("body"),
                Direction = Value("messageDirection"),
                Date = Value("messageDate"),
            };
            for (int i = 1; i <= 20; i++)
            {
                var data = Value($"attach{i}File");
                if (data != null)
                {
                    message.Attachments.Add(new ImportedAttachment { Data = Convert.FromBase64String(data), FileName = Value($"attach{i}FileName"), MimeType = Value($"attach{i}Mime") });
                }
            }

            lock (this.Messages)
            {
                var held = this.Messages.FirstOrDefault(m => m.Customer == message.Customer && m.From == message.From && m.To == message.To && m.Subject == message.Subject && m.Date == message.Date);
                if (held != null)
                {
                    return $"/messages|{held.Id}";
                }

                message.Id = this.Messages.Count + 1;
                this.Messages.Add(message);
            }

            Console.WriteLine($"Imported message {message.Id}: {message.Subject} ({message.Attachments.Count} attachments)");
            return string.Empty;
        }

        private static string Reply(XNamespace ns, string element, string content) =>
            "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">"
            + $"<soap:Body soap:encodingStyle=\"http://schemas.xmlsoap.org/soap/encoding/\"><ns:{element} xmlns:ns=\"{ns}\">{content}</ns:{element}></soap:Body></soap:Envelope>";

        private static string Fault(string text) =>
            "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><soap:Fault>"
            + $"<faultcode>soap:Server</faultcode><faultstring>{SecurityElement.Escape(text)}</faultstring></soap:Fault></soap:Body></soap:Envelope>";
    }
}
