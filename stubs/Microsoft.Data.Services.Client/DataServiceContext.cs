// Stand-in for the Microsoft.Data.Services.Client package (WCF Data Services client), which no
// registry here serves: it holds only what makes that namespace resolve for ShareUtilities, and
// hands on to the framework's System.Data.Services.Client, which does the work.
using System;

namespace Microsoft.Data.Services.Client
{
    public class DataServiceContext : System.Data.Services.Client.DataServiceContext
    {
        /// <summary>
        /// Only the Uri constructor exists here; the package's class also offers a parameterless
        /// one.
        /// </summary>
        public DataServiceContext(Uri serviceRoot) : base(serviceRoot)
        {
        }
    }
}
