/*
 * Builds the text printed for a calculated label field. It picks one formatter per label type and
 * combines a fixed prefix such as "KCW", "WK " or "$" with a value computed by DateCalc or
 * SalesData from the same FieldData.
 */
using ShareUtilities.CalculatedLabelLibraries;
using ShareUtilities.CalculatedLabelClasses;

namespace ShareUtilities {
    public class CalculatedLabelFunctions {
		public string GetCalculatedField(LabelEnums.LabelType labelType, FieldData data) {
			string calculatedField = "";

			switch (labelType) {
				case LabelEnums.LabelType.KCW:
					//	KCW## calendar week, i.e. KCW78
					calculatedField = "KCW" + DateCalc.GetWelleriaWeekNumber(data);
					break;
				case LabelEnums.LabelType.JALVAVIA_WEEK:
					//	WK ## fiscal week, i.e. WK 22
					calculatedField = "WK " + DateCalc.GetJalvaViaWeekNumber(data);
					break;
				case LabelEnums.LabelType.RCKW:
					//	$9.99, KCW12
					calculatedField = "$" + SalesData.GetRetailPrice(data) + ", KCW" + DateCalc.GetWelleriaWeekNumber(data);
					break;
				case LabelEnums.LabelType.BCJD:
					//	JD-199 Julian Date, i.e. JD-003
					calculatedField = "JD-" +  DateCalc.GetJulianDate(data);
					break;
				case LabelEnums.LabelType.JD:
					// Unlike BCJD, this case returns the bare Julian value with no "JD-" prefix.
					calculatedField = DateCalc.GetJulianDate(data);
					break;
				case LabelEnums.LabelType.PACKDATE:
					calculatedField = DateCalc.GetPackDate(data);
					break;
				case LabelEnums.LabelType.RETAIL:
					calculatedField = "$" + SalesData.GetRetailPrice(data);
					break;
				case LabelEnums.LabelType.SELL_BY_DATE:
					calculatedField = DateCalc.GetSellByDate(data);
					break;
				case LabelEnums.LabelType.DELIVERY_DATE:
					calculatedField = DateCalc.GetDeliveryDate(data);
					break;
				case LabelEnums.LabelType.DORSANIA_DATE_CODE:
					calculatedField = DateCalc.GetDorsaniaCodeDate(data);
					break;
				case LabelEnums.LabelType.ZALRETEC_CODE_DATE:
					calculatedField = DateCalc.GetZalretecCodeDate(data);
					break;
				case LabelEnums.LabelType.DALRIRIA_WEEK:
					calculatedField = "WK " + DateCalc.GetDalririaWeekNumber(data);
					break;
				case LabelEnums.LabelType.DRANEVAN_WEEK:
					calculatedField = "WK " + DateCalc.GetDranevanWeekNumber(data);
					break;
				case LabelEnums.LabelType.FENRIMEX_WEEK:
					calculatedField = "WK " + DateCalc.GetFENRIMEXWeekNumber(data);
					break;
				case LabelEnums.LabelType.ELRATIX_CO:
					calculatedField = SalesData.GetElratixCoNumber(data);
					break;
				// A label type with no case here yields an empty string instead of an error, so
				// nothing is printed for it.
				default:
					calculatedField = "";
					break;
			}

			return calculatedField;
		}
	}

}
