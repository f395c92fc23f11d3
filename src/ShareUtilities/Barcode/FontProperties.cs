/*
 * Holds the font for the barcode's readable text. The constructor gives 10-point regular Arial,
 * which matches GetFontPropertyDefaults.
 */
using Drawing = System.Drawing;

using Aspose.BarCode;


namespace ShareUtilities.BarcodeImageLibrary {
	public class FontProperties {
		public string FontName { get; set; }
		public int FontSize { get; set; }
		public Drawing.GraphicsUnit FontUnit { get; set; }
		public Drawing.FontStyle FontStyle { get; set; }

		public FontProperties() {
			this.FontName = "Arial";
			this.FontSize = 10;	//	8 to 10 recommended in points
			this.FontUnit = Drawing.GraphicsUnit.Point;
			this.FontStyle = Drawing.FontStyle.Regular;
		}
	}
}
