/*
 * Checks that asking for a barcode image without a licence throws an InvalidOperationException
 * whose message names the Aspose.BarCode.lic file.
 */
using System;
using ShareUtilities.BarcodeImageLibrary;
using Xunit;

namespace ShareUtilities.Tests
{
    public class BarcodeImageTests
    {
        [Fact]
        public void GetBarcodeImageIsRefusedWithoutALicence()
        {
            var refusal = Assert.Throws<InvalidOperationException>(() => BarcodeImage.GetBarcodeImage("012345678905"));
            Assert.Contains("Aspose.BarCode.lic", refusal.Message);
        }
    }
}
