/*
 * Looks up order data through SharedODataService for calculated labels: a retail price from a
 * sales or transfer line, and a sub-order number from extra order data. Each call creates its own
 * service and passes success and error values by reference. Only the returned record is read, so a
 * missing record yields an empty or default string.
 */
using System;
using System.Linq;
using log4net;


using ShareUtilities;
using ShareUtilities.CalculatedLabelClasses;
using ShareUtilities.SharedLibraries;

using Microsoft.Data.Services.Client;

using NAVWebService;
using NAVWebService.ServiceReferenceNAVOData;

namespace ShareUtilities.CalculatedLabelLibraries {
	public class SalesData {

		public static string GetRetailPrice(FieldData data) {
			SharedODataService soDataService = new SharedODataService();

			bool bSucess = true;
			string sErrorMsg = "";

			string sRetPrice = "";


			// Only Order reads the sales line; every other order type, including Transfer, reads
			// the transfer line.
			if (data.OrderType == DocumentOrderType.Order) {
				GetSalesLine soDataSalesLine = soDataService.GetSalesLine(data.OrderNumber, data.ItemNumber, ref bSucess, ref sErrorMsg);
				if (soDataSalesLine != null && soDataSalesLine.RetailUnitPrice != null) {
					decimal decRetPrice = (decimal)soDataSalesLine.RetailUnitPrice;
					// With "#,#.00#", 1234.5 becomes "1,234.50" and 9.995 keeps its third decimal.
					sRetPrice = decRetPrice.ToString("#,#.00#");
				}
			} else {
				GetTransferLine soDataTransferLine = soDataService.GetTransferLine(data.OrderNumber, data.ItemNumber, ref bSucess, ref sErrorMsg);
				if (soDataTransferLine != null && soDataTransferLine.RetailUnitPrice != null) {
					sRetPrice = soDataTransferLine.RetailUnitPrice.Value.ToString("#,#.00#");
				}
			}

			// When no line or no price is found, the empty result becomes ".00" here.
			if (!sRetPrice.Contains(".")) {
				sRetPrice += ".00";
			}

			return sRetPrice;
		}

		//	this works for both sales and transfer
		public static string GetElratixCoNumber(FieldData data) {
			SharedODataService soDataService = new SharedODataService();

			bool bSucess = true;
			string sErrorMsg = "";

			GetExtraOrderData soDataExtraOrder = soDataService.GetExtraOrderData(data.OrderNumber, GetOrderType(data.OrderType), ref bSucess, ref sErrorMsg);
			// A missing extra-order record gives an empty string rather than null.
			if (soDataExtraOrder != null) {
				return soDataExtraOrder.SubOrderNo;
			}

			return "";
		}

		/// <summary>
		/// Transfer maps to TransferOrder; Order and any other value map to SalesOrder.
		/// </summary>
		private static ShareUtilities.SharedLibraries.OrderType GetOrderType(DocumentOrderType orderType) {
			switch (orderType) {
				case DocumentOrderType.Order:
					return ShareUtilities.SharedLibraries.OrderType.SalesOrder;
				case DocumentOrderType.Transfer:
					return ShareUtilities.SharedLibraries.OrderType.TransferOrder;
				default:
					break;
			}
			return ShareUtilities.SharedLibraries.OrderType.SalesOrder;
		}
	}
}
