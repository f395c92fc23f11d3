using Drawing = System.Drawing;

using Aspose.BarCode;


namespace ShareUtilities.BarcodeImageLibrary {
}
