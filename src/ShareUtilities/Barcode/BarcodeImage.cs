/*
 * Renders barcode data to a System.Drawing image with Aspose.BarCode. The four GetBarcodeImage
 * overloads funnel into one method, which fills missing font or barcode settings with defaults and
 * configures a BarCodeBuilder at 203 by 203 dpi printer resolution. It saves the barcode to an
 * in-memory stream in the requested image format and reads it back as an Image. Private helpers
 * map the local enums for symbology, text position and text alignment onto Aspose types, and the
 * symbology is matched by name.
 */
using System;
using Drawing = System.Drawing;
using Aspose.BarCode;
using System.IO;
using System.Reflection;

using log4net;
namespace ShareUtilities.BarcodeImageLibrary {
	public static class BarcodeImage {
		/// <summary>
		/// Used only by GetBarcodeType to record a symbology name that fails to parse.
		/// </summary>
		private static readonly ILog log;
		static BarcodeImage() {
			log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		}

		public static Drawing.Image GetBarcodeImage(string barcodeData) {
			return GetBarcodeImage(barcodeData, null, null);
		}
		public static Drawing.Image GetBarcodeImage(string barcodeData, BarcodeProperties bProperties) {
			return GetBarcodeImage(barcodeData, null, bProperties);
		}
		public static Drawing.Image GetBarcodeImage(string barcodeData, FontProperties fProperties) {
			return GetBarcodeImage(barcodeData, fProperties, null);
		}
		public static Drawing.Image GetBarcodeImage(string barcodeData, FontProperties fProperties, BarcodeProperties bProperties) {
			// The license is applied on every call, before any builder is created.
			License license = new License();
			license.SetLicense("Aspose.BarCode.lic");

			if (fProperties == null) {
				fProperties = GetFontPropertyDefaults();
			}
			// The defaults start from the BarcodeProperties constructor, so a null bProperties
			// still gives BarcodeWidth 24 and text centred below the bars.
			if (bProperties == null) {
				bProperties = GetBarcodePropertiesDefaults();
			}

			BarCodeBuilder builder = null;
			Drawing.Font drawingFont = new Drawing.Font(fProperties.FontName, fProperties.FontSize, fProperties.FontStyle, fProperties.FontUnit);
			// The stream is not disposed here, because Image.FromStream needs its stream to stay
			// open for the life of the returned image.
			Stream stream = new MemoryStream();
			builder = new BarCodeBuilder(barcodeData, GetBarcodeType(bProperties.BarcodeFormat));
			builder.CodeTextFont = drawingFont;
			builder.Resolution = new Resolution(203, 203, ResolutionMode.Printer);
			builder.CodeLocation = GetCodeLocation(bProperties.ShowNumber);
			// Alignment matters only when text is drawn, so it is skipped for ShowNumber.None.
			if (builder.CodeLocation != CodeLocation.None) {
				builder.CodeTextAlignment = GetAlignment(bProperties.NumberPlacement);
			}

			// QR uses pixel units and a module size, and ignores BarcodeHeight and BarcodeUnit. A
			// width of 0 or below falls back to 7 pixels per module.
			if (bProperties.BarcodeFormat == Enums.Barcode.QR) {
				builder.GraphicsUnit = Drawing.GraphicsUnit.Pixel;
				if (bProperties.BarcodeWidth > 0) {
					builder.xDimension = bProperties.BarcodeWidth;
				} else {
					builder.xDimension = 7;	//	approx 0.0988 inches or 7.114 pixels
				}
				builder.Save(stream, bProperties.ReturnImageType);
			} else {
				builder.BarHeight = bProperties.BarcodeHeight;
				builder.GraphicsUnit = bProperties.BarcodeUnit;
				if (bProperties.BarcodeWidth > 0) {
					builder.xDimension = bProperties.BarcodeWidth;
				}
				builder.Save(stream, bProperties.ReturnImageType);
			}
			// The stream is rewound after saving; otherwise FromStream would start reading at the
			// end of the data.
			stream.Position = 0;
			Drawing.Image img = Drawing.Image.FromStream(stream);
			return img;
		}

		/// <summary>
		/// Left maps to Near and Right to Far. Any value not listed falls back to Center.
		/// </summary>
		private static Drawing.StringAlignment GetAlignment(Enums.NumberPlacement numberPlacement) {
			switch (numberPlacement) {
				case Enums.NumberPlacement.Center:
					return Drawing.StringAlignment.Center;
				case Enums.NumberPlacement.Left:
					return Drawing.StringAlignment.Near;
				case Enums.NumberPlacement.Right:
					return Drawing.StringAlignment.Far;
			}
			return Drawing.StringAlignment.Center;
		}

		/// <summary>
		/// Any value not listed falls back to text below the bars.
		/// </summary>
		private static CodeLocation GetCodeLocation(Enums.ShowNumber showNumber) {
			switch (showNumber) {
				case Enums.ShowNumber.Above:
					return CodeLocation.Above;
				case Enums.ShowNumber.Below:
					return CodeLocation.Below;
				case Enums.ShowNumber.None:
					return CodeLocation.None;
				case Enums.ShowNumber.Right:
					return CodeLocation.Right;
			}
			return CodeLocation.Below;
		}

		private static FontProperties GetFontPropertyDefaults() {
			FontProperties defaults = new FontProperties();
			defaults.FontName = "Arial";
			defaults.FontSize = 10;
			defaults.FontUnit = Drawing.GraphicsUnit.Point;
			defaults.FontStyle = Drawing.FontStyle.Regular;
			return defaults;
		}

		private static BarcodeProperties GetBarcodePropertiesDefaults() {
			BarcodeProperties defaults = new BarcodeProperties();
			defaults.BarcodeFormat = Enums.Barcode.Code128;
			defaults.BarcodeHeight = 12; //	optimal height in points is 12; 0.165 inches
			defaults.BarcodeUnit = Drawing.GraphicsUnit.Point;
			defaults.ReturnImageType = Drawing.Imaging.ImageFormat.Png;
			return defaults;
		}

		/// <summary>
		/// The match is by case-insensitive enum name, so each local Barcode name must also exist
		/// in Symbology. A name that fails to parse is logged and replaced with Code128.
		/// </summary>
		private static Aspose.BarCode.Symbology GetBarcodeType(Enums.Barcode barcode) {
			try {
				return (Aspose.BarCode.Symbology)Enum.Parse(typeof(Aspose.BarCode.Symbology), barcode.ToString(), true);
			} catch (Exception ex) {
				log.Error(ex);
				return Symbology.Code128;
			}
		}
	}

	/// <summary>
	/// Settings for one barcode. The constructor values serve both callers who create their own
	/// instance and the null-argument defaults.
	/// </summary>
	public class BarcodeProperties {
		public Enums.Barcode BarcodeFormat { get; set; }
		public float BarcodeHeight { get; set; }
		public float BarcodeWidth { get; set; } //	width is optional, and may be set to 0.
		public Drawing.GraphicsUnit BarcodeUnit { get; set; }
		public Drawing.Imaging.ImageFormat ReturnImageType { get; set; }
		public Enums.ShowNumber ShowNumber { get; set; }
		public Enums.NumberPlacement NumberPlacement { get; set; }

		public BarcodeProperties() {
			this.BarcodeFormat = Enums.Barcode.Code128;
			this.BarcodeHeight = 12;	//	default height is 12 Points. 0.165 inches, within suggestion of 10-15.
			this.BarcodeWidth = 24;	//	width is optional, and may be set to 0.
			this.BarcodeUnit = Drawing.GraphicsUnit.Point;
			this.ReturnImageType = Drawing.Imaging.ImageFormat.Png;
			this.ShowNumber = Enums.ShowNumber.Below;
			this.NumberPlacement = Enums.NumberPlacement.Center;
		}
	}

	public class Enums {
		/// <summary>
		/// These names are converted to Aspose symbologies by their text, so renaming a member
		/// changes which symbology is produced.
		/// </summary>
		public enum Barcode {
			Codabar,
			Code11,
			Code39Standard,
			Code39Extended,
			Code93Standard,
			Code93Extended,
			Code128,
			GS1Code128,
			EAN8,
			EAN13,
			EAN14,
			SCC14,
			SSCC18,
			UPCA,
			UPCE,
			ISBN,
			ISSN,
			ISMN,
			Standard2of5,
			Interleaved2of5,
			Matrix2of5,
			IATA2of5,
			ITF14,
			ITF6,
			VIN,
			Code16K,
			DataMatrix,
			QR,
			Aztec,
			Pdf417,
			MacroPdf417,
			RM4SCC,
			GS1QR,
			MaxiCode,
			Code32,
			DataLogic2of5,
			DotCode
		}
		public enum NumberPlacement {
			Center,
			Right,
			Left
		}

		public enum ShowNumber {
			Below,
			Above,
			Right,
			None
		}

	}
}
