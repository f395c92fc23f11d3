/*
 * Carries the order, item and date inputs that are passed to every calculated label formatter.
 */
using System;

namespace ShareUtilities.CalculatedLabelClasses {
	public class FieldData {
		public DateTime ShipDate { get; set; }
		public DateTime ArrivalDate { get; set; }
		public string OrderNumber { get; set; }
		public string ItemNumber { get; set; }
		public DocumentOrderType OrderType { get; set; }
		public int DaysToAdd { get; set; }
	}
}
