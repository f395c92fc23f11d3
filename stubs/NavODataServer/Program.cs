// Stand-in for Microsoft Dynamics NAV's OData web services, a host that can't be had here.
// Usage: NavODataServer.exe <URL prefix, e.g. http://127.0.0.1:7048/NAV/OData/> <data file>
// It serves the rows of an XML data file (one element a row, named after its entity set, its
// attributes the fields) as Atom feeds: GET <prefix><EntitySet>()?$filter=Field eq 'value' and ...
// answers the rows that match every clause; an unknown entity set gets 404.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace NavODataServer
{
    public static class Program
    {
        private static readonly XNamespace Atom = "http://www.w3.org/2005/Atom";
        private static readonly XNamespace D = "http://schemas.microsoft.com/ado/2007/08/dataservices";
        private static readonly XNamespace M = "http://schemas.microsoft.com/ado/2007/08/dataservices/metadata";
        private static readonly string[] EntitySets = { "GetSalesLine", "GetTransferLine", "GetExtraOrderData" };

        public static void Main(string[] args)
        {
            List<XElement> rows = XDocument.Load(args[1]).Root.Elements().ToList();
            var listener = new HttpListener();
            listener.Prefixes.Add(args[0]);
            listener.Start();
            Console.WriteLine("NAV OData stand-in listening on " + args[0]);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                Answer(context, rows, args[0]);
            }
        }

        private static void Answer(HttpListenerContext context, List<XElement> rows, string root)
        {
            HttpListenerResponse response = context.Response;
            string entitySet = context.Request.Url.AbsolutePath.Substring(new Uri(root).AbsolutePath.Length).Replace("()", "");
            // Only clauses of the form Field eq 'text' joined by and pass, with '' as an escaped
            // quote, and NAV's other operators, or, and non-string literals get 400 here.
            Match filter = Regex.Match(context.Request.QueryString["$filter"] ?? "", @"^\s*(?:(\w+) eq '((?:[^']|'')*)'\s*(?:and\s+|$))*$");
            if (!EntitySets.Contains(entitySet))
            {
                response.StatusCode = 404;
            }
            else if (!filter.Success)
            {
                response.StatusCode = 400;
            }
            else
            {
                CaptureCollection fields = filter.Groups[1].Captures, values = filter.Groups[2].Captures;
                // Entry ids use the row's position in the data file rather than the entity key
                // that NAV gives, and query options other than $filter, such as $top or $select,
                // are ignored.
                var feed = new XElement(Atom + "feed",
                    new XAttribute(XNamespace.Xmlns + "d", D), new XAttribute(XNamespace.Xmlns + "m", M),
                    new XElement(Atom + "title", entitySet),
                    new XElement(Atom + "id", root + entitySet),
                    rows.Select((row, index) => new { row, index })
                        .Where(r => r.row.Name.LocalName == entitySet && Enumerable.Range(0, fields.Count)
                            .All(i => (string)r.row.Attribute(fields[i].Value) == values[i].Value.Replace("''", "'")))
                        .Select(r => new XElement(Atom + "entry",
                            new XElement(Atom + "id", root + entitySet + "(" + r.index + ")"),
                            new XElement(Atom + "content", new XAttribute("type", "application/xml"),
                                new XElement(M + "properties", r.row.Attributes().Select(a => new XElement(D + a.Name.LocalName, a.Value)))))));
                byte[] body = Encoding.UTF8.GetBytes(feed.ToString());
                response.ContentType = "application/atom+xml;charset=utf-8";
                response.Headers["DataServiceVersion"] = "1.0;";
                response.OutputStream.Write(body, 0, body.Length);
            }
            response.Close();
        }
    }
}
