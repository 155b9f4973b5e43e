/*
 * Routes every web request through one proxy whose address and credentials are read from
 * appSettings each time they are asked for. IsBypassed always returns false, so no host is reached
 * directly. Credentials builds a NetworkCredential from the username, password and optional domain
 * settings.
 */
using System;
using System.Configuration;
using System.Net;

namespace pelranor.Outlook.AddIn.Network
{
    public class CustomCredentialsProxy : IWebProxy
    {
        public Uri GetProxy(Uri destination)
        {
            // 返回用于访问互联网资源的代理URI。
            return new Uri(ConfigurationManager.AppSettings["proxyaddress"]);
        }

        public bool IsBypassed(Uri host)
        {
            // 如果host指定的对象将被用来跳过代理服务器则为True
            // 或为False，当请求必须通过代理服务器时
            return false;
        }

        public ICredentials Credentials { 
            get
            {
                // 返回应用程序用于验证信任状
                string username = ConfigurationManager.AppSettings["username"];
                string password = ConfigurationManager.AppSettings["password"];
                string domain = ConfigurationManager.AppSettings["domain"];
                //some proxy seems not to have a domain setting
                if (string.IsNullOrWhiteSpace(domain))
                {
                    return new NetworkCredential(username, password);
                }
                return new NetworkCredential(username, password, domain);
            }
            // Assigned credentials are discarded; the getter always rebuilds them from
            // configuration.
            set
            {
                 
            }
        }
    }
}
