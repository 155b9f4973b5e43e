using System;
using System.Linq;
using System.Net;
using DnsClient;

namespace _prironor.DnsResolver
{
    public enum QType
    {
        SRV = 33
    }

    public class RecordSRV
    {
        /// <summary>
        /// The target host as DNS writes it, with its trailing dot.
        /// </summary>
        public string TARGET { get; set; }
    }

    public class Response
    {
        /// <summary>
        /// Empty when the query succeeded.
        /// </summary>
        public string Error { get; set; } = string.Empty;

        public RecordSRV[] RecordsSRV { get; set; } = new RecordSRV[0];
    }

    /// <summary>
    /// Asks the machine's DNS servers, or the given one, through the DnsClient package.
    /// </summary>
    public class Resolver
    {
        private readonly LookupClient client;

        public Resolver()
        {
            this.client = new LookupClient();
        }

        public Resolver(string server)
        {
            IPAddress address;
            if (!IPAddress.TryParse(server, out address))
            {
                address = Dns.GetHostAddresses(server).First();
            }
            this.client = new LookupClient(address);
        }

        public Response Query(string name, QType type)
        {
            try
            {
                var result = this.client.Query(name, (QueryType)(int)type);
                if (result.HasError)
                {
                    return new Response { Error = result.ErrorMessage };
                }
                return new Response
                {
                    RecordsSRV = result.Answers.SrvRecords()
                        .Select(r => new RecordSRV { TARGET = r.Target.Value })
                        .ToArray()
                };
            }
            catch (Exception e)
            {
                return new Response { Error = e.Message };
            }
        }
    }
}
