/*
 * Runs every calculated label type against a local OData server process serving the test data
 * file, and checks the strings returned for sales and transfer lines. The fixture starts that
 * server once for the whole class and kills it after the last test. Each test builds FieldData and
 * calls CalculatedLabelFunctions.GetCalculatedField, which reads the order through the URL in
 * App.config. The culture is set to en-US so prices and dates come out the same on every machine.
 * The last test calls SharedODataService directly to check its not-found messages and its handling
 * of quotes.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using ShareUtilities.CalculatedLabelClasses;
using ShareUtilities.SharedLibraries;
using Xunit;

namespace ShareUtilities.Tests
{
    // Starts the NAV OData stand-in on NavTestData.xml at the URL that App.config gives the library.
    public sealed class NavODataServerFixture : IDisposable
    {
        private readonly Process server;

        public NavODataServerFixture()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            string exe = Path.Combine(folder, "NavODataServer.exe");
            // Both arguments are quoted so folders with spaces reach the server whole: the service
            // URL first, then the data file.
            string args = "\"" + ConfigurationManager.AppSettings["NAVODataUrl"] + "\" \"" + Path.Combine(folder, "NavTestData.xml") + "\"";
            // Mono.Runtime only exists under Mono, where an .exe has to be launched through the
            // mono command with the program path as its first argument.
            bool mono = Type.GetType("Mono.Runtime") != null;
            server = Process.Start(new ProcessStartInfo(mono ? "mono" : exe, mono ? "\"" + exe + "\" " + args : args)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // Blocks until the server prints its first line, so no test queries it before then;
            // this read needs standard output redirected.
            server.StandardOutput.ReadLine();
        }

        public void Dispose()
        {
            // Stops the server after the last test of the class; the fixture does not wait for the
            // process to exit.
            server.Kill();
        }
    }

    public class CalculatedLabelTests : IClassFixture<NavODataServerFixture>
    {
        public CalculatedLabelTests()
        {
            // xUnit creates a new instance for each test, so each one formats with US rules,
            // giving $1,234.50 and 3/9/2024 as in the expected labels.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
        }

        private static string Label(LabelEnums.LabelType labelType, DocumentOrderType orderType, string orderNumber, string itemNumber)
        {
            // DaysToAdd is always 3 here, so labels that add days are expected three days later
            // than their source date.
            var data = new FieldData { OrderType = orderType, OrderNumber = orderNumber, ItemNumber = itemNumber, DaysToAdd = 3 };
            return new CalculatedLabelFunctions().GetCalculatedField(labelType, data);
        }

        private static void AssertEveryLabel(DocumentOrderType orderType, string orderNumber, string itemNumber, params string[] expected)
        {
            // Labels come back in the declaration order of LabelType, so each expected list must
            // follow that order with one entry per member; adding or reordering a member breaks
            // these lists.
            var labelTypes = Enum.GetValues(typeof(LabelEnums.LabelType)).Cast<LabelEnums.LabelType>();
            Assert.Equal(expected, labelTypes.Select(labelType => Label(labelType, orderType, orderNumber, itemNumber)));
        }

        [Fact]
        public void SalesLineLabelsUseTheAppointmentDate()
        {
            // appointment Saturday 2024-03-09, latest delivery 03-10, shipment 03-04; Dalriria adds a week
            AssertEveryLabel(DocumentOrderType.Order, "SO-1", "ITEM-1",
                "KCW06", "WK 07", "$1,234.50, KCW06", "JD-69", "69", "03/04", "$1,234.50", "03/13", "3/9/2024",
                "0G3R0E9", "12-Mar", "WK 11", "WK 44", "WK 10", "CO-100");
        }

        [Fact]
        public void TransferLineLabelsUseTheReceiptAndLatestDeliveryDates()
        {
            // receipt Saturday 2024-05-11 for weeks and Julian date, latest delivery 05-12, shipment 05-06
            AssertEveryLabel(DocumentOrderType.Transfer, "TO-1", "ITEM-2",
                "KCW15", "WK 16", "$2.25, KCW15", "JD-132", "132", "05/06", "$2.25", "05/15", "5/12/2024",
                "0G5R1E2", "15-May", "WK 19", "WK 01", "WK 19", "CO-200");
        }

        [Fact]
        public void BestDeliveryDateFallsBackToLatestThenRequestedDate()
        {
            // Each order lacks a date the one before it had: SO-2 is expected to fall back to the
            // latest delivery date, SO-3 to the requested date, and TO-2 falls back on the
            // transfer side.
            Assert.Equal("3/10/2024", Label(LabelEnums.LabelType.DELIVERY_DATE, DocumentOrderType.Order, "SO-2", "ITEM-1"));
            Assert.Equal("3/8/2024", Label(LabelEnums.LabelType.DELIVERY_DATE, DocumentOrderType.Order, "SO-3", "ITEM-1"));
            Assert.Equal("5/10/2024", Label(LabelEnums.LabelType.DELIVERY_DATE, DocumentOrderType.Transfer, "TO-2", "ITEM-2"));
            // The week label for TO-2 is expected to match TO-1, unaffected by the missing date.
            Assert.Equal("KCW15", Label(LabelEnums.LabelType.KCW, DocumentOrderType.Transfer, "TO-2", "ITEM-2"));
        }

        [Fact]
        public void RetailPriceWithoutCentsGetsThemAdded()
        {
            Assert.Equal("$5.00", Label(LabelEnums.LabelType.RETAIL, DocumentOrderType.Order, "SO-2", "ITEM-1"));
            // SO-3 is expected to give $.00, with no digit before the point.
            Assert.Equal("$.00", Label(LabelEnums.LabelType.RETAIL, DocumentOrderType.Order, "SO-3", "ITEM-1"));
        }

        [Fact]
        public void ODataServiceAnswersNotFoundAndEscapesQuotes()
        {
            var service = new SharedODataService();
            bool success = true;
            string message = "";

            // success and message are passed by reference and overwritten by each call, so each
            // call's results are checked before the next.
            Assert.Null(service.GetSalesLine("SO-404", "ITEM-1", ref success, ref message));
            Assert.False(success);
            Assert.Equal("No Sales Line Data found for: SO-404 and item number: ITEM-1", message);

            Assert.Null(service.GetExtraOrderData("SO-2", OrderType.SalesOrder, ref success, ref message));
            Assert.False(success);
            Assert.Equal("No Extra Order Data found for: SO-2", message);

            // An order number containing a single quote must still find its line; OData string
            // literals write a quote as two quotes, so the filter has to escape it.
            Assert.NotNull(service.GetSalesLine("SO-'Q", "ITEM-1", ref success, ref message));
            Assert.True(success);
        }
    }
}
