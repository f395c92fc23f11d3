// Stand-in for the paid Aspose.BarCode package, which no registry here serves: only the members
// that ShareUtilities' BarcodeImage calls. BarCodeBuilder.Save hands the drawing on to ZXing.Net.
// License.SetLicense is a licence check and always refuses: no licence can be found or verified here.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using ZXing;
using ZXing.Rendering;

namespace Aspose.BarCode
{
    public class License
    {
        public void SetLicense(string licenseName)
        {
            throw new InvalidOperationException("Cannot find or verify license '" + licenseName + "'.");
        }
    }

    public enum Symbology
    {
        Codabar = BarcodeFormat.CODABAR,
        Code39Standard = BarcodeFormat.CODE_39,
        Code93Standard = BarcodeFormat.CODE_93,
        Code128 = BarcodeFormat.CODE_128,
        EAN8 = BarcodeFormat.EAN_8,
        EAN13 = BarcodeFormat.EAN_13,
        UPCA = BarcodeFormat.UPC_A,
        UPCE = BarcodeFormat.UPC_E,
        Interleaved2of5 = BarcodeFormat.ITF,
        /// <summary>
        /// ITF14 shares ZXing's ITF format with Interleaved2of5 here, so it draws as plain
        /// interleaved 2 of 5, unlike Aspose, where ITF14 is its own symbology.
        /// </summary>
        ITF14 = BarcodeFormat.ITF,
        DataMatrix = BarcodeFormat.DATA_MATRIX,
        QR = BarcodeFormat.QR_CODE,
        Aztec = BarcodeFormat.AZTEC,
        Pdf417 = BarcodeFormat.PDF_417
    }

    public enum CodeLocation
    {
        Above,
        Below,
        None,
        Right
    }

    public enum ResolutionMode
    {
        Printer
    }

    public class Resolution
    {
        public Resolution(float dpiX, float dpiY, ResolutionMode mode)
        {
            DpiX = dpiX;
            DpiY = dpiY;
        }

        public float DpiX { get; private set; }
        public float DpiY { get; private set; }
    }

    public class BarCodeBuilder
    {
        private readonly string codeText;
        private readonly Symbology symbology;

        public BarCodeBuilder(string codeText, Symbology symbology)
        {
            this.codeText = codeText;
            this.symbology = symbology;
            Resolution = new Resolution(96, 96, ResolutionMode.Printer);
        }

        public Font CodeTextFont { get; set; }
        public Resolution Resolution { get; set; }
        public CodeLocation CodeLocation { get; set; }
        public StringAlignment CodeTextAlignment { get; set; }
        public GraphicsUnit GraphicsUnit { get; set; }
        public float xDimension { get; set; }
        public float BarHeight { get; set; }

        public void Save(Stream stream, ImageFormat format)
        {
            var writer = new BarcodeWriter { Format = (BarcodeFormat)symbology, Renderer = new BitmapRenderer { TextFont = CodeTextFont } };
            // Only None changes the output in this stub: Above and Right still print the text
            // below the bars, and CodeTextAlignment is never read, unlike Aspose, which honours
            // both.
            writer.Options.PureBarcode = CodeLocation == CodeLocation.None;
            writer.Options.Width = writer.Encode(codeText).Width * Math.Max(1, ToPixels(xDimension));
            writer.Options.Height = BarHeight > 0 ? ToPixels(BarHeight) : writer.Options.Width;
            using (Bitmap bitmap = writer.Write(codeText))
            {
                bitmap.SetResolution(Resolution.DpiX, Resolution.DpiY);
                bitmap.Save(stream, format);
            }
        }

        private int ToPixels(float value)
        {
            switch (GraphicsUnit)
            {
                case GraphicsUnit.Point:
                    return (int)(value * Resolution.DpiX / 72);
                case GraphicsUnit.Inch:
                    return (int)(value * Resolution.DpiX);
                case GraphicsUnit.Millimeter:
                    return (int)(value * Resolution.DpiX / 25.4f);
                default:
                    return (int)value;
            }
        }
    }
}
