/*
 * Opens a client for the NAV OData service at the NAVODataUrl app setting, signing in with the
 * process's default network credentials.
 */
using NAVWebService.ServiceReferenceNAVOData;
using System;
using System.Configuration;
using System.Net;

namespace NAVWebService
{
    public class Services
    {
        protected NAV GCOData;

        public Services()
        {
            GCOData = new NAV(new Uri(ConfigurationManager.AppSettings["NAVODataUrl"]));
            GCOData.Credentials = CredentialCache.DefaultNetworkCredentials;
        }
    }
}
