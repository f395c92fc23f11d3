/*
 * Lists the label types that GetCalculatedField switches on to choose a formatter.
 */
namespace ShareUtilities.CalculatedLabelClasses {
	public class LabelEnums {
		public enum LabelType {
			KCW,
			JALVAVIA_WEEK,
			RCKW,
			BCJD,
			JD,
			PACKDATE,
			RETAIL,
			SELL_BY_DATE,
			DELIVERY_DATE,
			DORSANIA_DATE_CODE,
			ZALRETEC_CODE_DATE,
			DALRIRIA_WEEK,
			DRANEVAN_WEEK,
			FENRIMEX_WEEK,
			ELRATIX_CO
		}
	}
}
