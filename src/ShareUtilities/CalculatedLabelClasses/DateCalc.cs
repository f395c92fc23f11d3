/*
 * Turns a date taken from a sales or transfer order line into the text printed on labels: week
 * numbers, day of year, "MM/dd" pack and sell-by dates, and coded dates. The FieldData overloads
 * each build their own SharedODataService, so the label methods share no state. They fetch the
 * sales line when OrderType is Order and the transfer line otherwise. A date is picked through
 * GetBestDeliverDate, GetBestSellDate, ShipmentDate or a transfer's ReceiptDate. The DateTime
 * overloads fix a week start in 2016 and count weeks forward or backward from it, rolling the
 * count over at the length GetMaxWeek gives.
 */
using NAVWebService.ServiceReferenceNAVOData;
using ShareUtilities.SharedLibraries;
using System;

namespace ShareUtilities.CalculatedLabelClasses
{
    public class DateCalc
    {
        /// <summary>
        /// Feb 1, 2016 fell on a Monday, so the anchor moves back one day to Sunday, Jan 31, 2016.
        /// Weeks therefore run Sunday to Saturday, and the week starting on the anchor is week 01.
        /// </summary>
        public static string GetWelleriaWeekNumber(DateTime baseDate)
        {
            DateTime week1Day1 = new DateTime(2016, 2, 1);

            //set day to Sunday of date if seeking any other day in the week
            if (week1Day1.DayOfWeek != DayOfWeek.Sunday)
            {
                // For an enum, GetHashCode returns its underlying value, and Sunday is 0. The
                // adjuster is therefore minus the weekday, which moves back to the preceding
                // Sunday. For Monday (1) it gives -1.
                int adjuster = System.DayOfWeek.Sunday.GetHashCode() - week1Day1.DayOfWeek.GetHashCode();
                week1Day1 = week1Day1.AddDays(adjuster);
            }

            string weekNumber = "";

            // Dates before the anchor need the backward count, because the forward search only
            // matches windows at or after its start.
            if (baseDate < week1Day1)
            {
                weekNumber = GetWeekFromDatesReverse(week1Day1, baseDate);
            }
            else
            {
                weekNumber = GetWeekFromDates(week1Day1, baseDate);
            }

            return weekNumber;
        }

        public static string GetJalvaViaWeekNumber(DateTime baseDate)
        {
            DateTime week1Day1 = new DateTime(2016, 2, 1);

            //set day to Saturday of date if seeking any other day in the week
            if (week1Day1.DayOfWeek != DayOfWeek.Saturday)
            {
                // Subtracting one more day moves back to the preceding Saturday. For the Monday,
                // Feb 1, 2016 this is -2, giving Saturday, Jan 30, 2016, so these weeks run
                // Saturday to Friday.
                int adjuster = System.DayOfWeek.Sunday.GetHashCode() - week1Day1.DayOfWeek.GetHashCode() - 1;
                week1Day1 = week1Day1.AddDays(adjuster);
            }

            string weekNumber = "";

            if (baseDate < week1Day1)
            {
                weekNumber = GetWeekFromDatesReverse(week1Day1, baseDate);
            }
            else
            {
                weekNumber = GetWeekFromDates(week1Day1, baseDate);
            }

            return weekNumber;
        }

        public static string GetDalririaWeekNumber(DateTime baseDate)
        {
            DateTime week1Day1 = new DateTime(2016, 1, 1);

            //set day to Sunday of date if seeking any other day in the week
            if (week1Day1.DayOfWeek != DayOfWeek.Sunday)
            {
                // Unlike the two methods above, this moves forward to the next Sunday. Jan 1, 2016
                // was a Friday (5), so 7 - 5 = 2 gives Sunday, Jan 3, 2016.
                int adjuster = 7 - week1Day1.DayOfWeek.GetHashCode();
                week1Day1 = week1Day1.AddDays(adjuster);
            }

            string weekNumber = "";

            if (baseDate < week1Day1)
            {
                weekNumber = GetWeekFromDatesReverse(week1Day1, baseDate);
            }
            else
            {
                weekNumber = GetWeekFromDates(week1Day1, baseDate);
            }

            return weekNumber;
        }

        public static string GetDranevanWeekNumber(DateTime baseDate)
        {
            DateTime week1Day1 = new DateTime(2016, 5, 2);

            //set day to Sunday of date if seeking any other day in the week
            if (week1Day1.DayOfWeek != DayOfWeek.Sunday)
            {
                // May 2, 2016 was a Monday (1), so 7 - 1 = 6 gives Sunday, May 8, 2016. Any
                // earlier date in 2016 takes the backward path.
                int adjuster = 7 - week1Day1.DayOfWeek.GetHashCode();
                week1Day1 = week1Day1.AddDays(adjuster);
            }

            string weekNumber = "";

            if (baseDate < week1Day1)
            {
                weekNumber = GetWeekFromDatesReverse(week1Day1, baseDate);
            }
            else
            {
                weekNumber = GetWeekFromDates(week1Day1, baseDate);
            }

            return weekNumber;
        }

        /// <summary>
        /// This uses the same anchor rule as GetDalririaWeekNumber, Sunday, Jan 3, 2016, so both
        /// return the same text for the same date. Only their FieldData overloads pick the date
        /// differently.
        /// </summary>
        public static string GetFENRIMEXWeekNumber(DateTime baseDate)
        {
            DateTime week1Day1 = new DateTime(2016, 1, 1);

            //set day to Sunday of date if seeking any other day in the week
            if (week1Day1.DayOfWeek != DayOfWeek.Sunday)
            {
                int adjuster = 7 - week1Day1.DayOfWeek.GetHashCode();
                week1Day1 = week1Day1.AddDays(adjuster);
            }

            string weekNumber = "";

            if (baseDate < week1Day1)
            {
                weekNumber = GetWeekFromDatesReverse(week1Day1, baseDate);
            }
            else
            {
                weekNumber = GetWeekFromDates(week1Day1, baseDate);
            }

            return weekNumber;
        }

        public static string GetJulianDateNumber(DateTime baseDate)
        {
            // DayOfYear is not zero-padded, so Feb 1 gives "32" and Dec 31 of a leap year gives
            // "366".
            return baseDate.DayOfYear.ToString();
        }



        public static string GetWelleriaWeekNumber(FieldData data)
        {
            SharedODataService oService = new SharedODataService();

            bool success = true;
            string errorMessage = "";

            if (data.OrderType == DocumentOrderType.Order)
            {
                GetSalesLine oRec = oService.GetSalesLine(data.OrderNumber, data.ItemNumber, ref success, ref errorMessage);
                return GetWelleriaWeekNumber(GetBestDeliverDate(oRec));
            }
            else
            {
                GetTransferLine oRec = oService.GetTransferLine(data.OrderNumber, data.ItemNumber, ref success, ref errorMessage);
                // For transfers, a ReceiptDate that has a value takes precedence over the
                // delivery-date fallback.
                return GetWelleriaWeekNumber(oRec.ReceiptDate ?? GetBestDeliverDate(oRec));
            }
        }

        public static string GetJalvaViaWeekNumber(FieldData data)
        {
            SharedODataService oService = new SharedODataService();

            bool success = true;
            string errorMessage = "";

            if (data.OrderType == DocumentOrderType.Order)
            {
                GetSalesLine oRec = oService.GetSalesLine(data.OrderNumber, data.ItemNumber, ref success, ref errorMessage);
                return GetJalvaViaWeekNumber(GetBestDeliverDate(oRec));
            }
            else
            {
                GetTransferLine oRec = oService.GetTransferLine(data.OrderNumber, data.ItemNumber, ref success, ref errorMessage);
                return GetJalvaViaWeekNumber(oRec.ReceiptDate ?? GetBestDeliverDate(oRec));
            }
        }

        public static string GetJulianDate(FieldData data)
        {
            SharedODataService oService = new SharedODataService();

            bool success = true;
            string errorMessage = "";

            if (data.OrderType == DocumentOrderType.Order)
            {
                GetSalesLine oRec = oService.GetSalesLine(data.OrderNumber, data.ItemNumber, ref success, ref errorMessage);
                return GetJulianDateNumber(GetBestDeliverDate(oRec));
            }
            else
            {
                GetTransferLine oRec = oService.GetTransferLine(data.OrderNumber, data.ItemNumber, ref success, ref errorMessage);
                return GetJulianDateNumber(oRec.ReceiptDate ?? GetBestDeliverDate(oRec));
            }
        }

        /// <summary>
        /// The result is the shipment date only when it is later than midnight on Jan 1, 2016.
        /// Otherwise packDate stays DateTime.MinValue, and the method returns "01/01".
        /// </summary>
        public static string GetPackDate(FieldData data)
        {
            SharedODataService oService = new SharedODataService();

            bool success = true;
            string errorMessage = "";
            DateTime packDate = DateTime.MinValue;


            if (data.OrderType == DocumentOrderType.Order)
            {
                GetSalesLine oRec = oService.GetSalesLine(data.OrderNumber, data.ItemNumber, ref success, ref errorMessage);
                if (oRec.ShipmentDate != null)
                {
                    if (oRec.ShipmentDate > new DateTime(2016, 1, 1))
                    {
                        packDate = (DateTime)oRec.ShipmentDate;
                    }
                }
            }
            else
            {
                GetTransferLine oRec = oService.GetTransferLine(data.OrderNumber, data.ItemNumber, ref success, ref errorMessage);
                if (oRec.ShipmentDate != null)
                {
                    if (oRec.ShipmentDate > new DateTime(2016, 1, 1))
                    {
                        packDate = (DateTime)oRec.ShipmentDate;
                    }
                }
            }

            // In a custom format string, "/" is replaced by the current culture's date separator,
            // so the output can differ between cultures.
            string formattedDate = packDate.ToString("MM/dd");

            return formattedDate;
        }

        public static string GetSellByDate(FieldData data)
        {

            SharedODataService oService = new SharedODataService();

            bool success = true;
            string errorMessage = "";
            string formattedDate = "";
            DateTime sellDate = DateTime.MinValue;

            if (data.OrderType == DocumentOrderType.Order)
            {
                GetSalesLine oRec = oService.GetSalesLine(data.OrderNumber, data.ItemNumber, ref success, ref errorMessage);
                // GetBestSellDate ignores ApptDeliveryDateTime. On a sales line with an
                // appointment, the sell-by base can therefore differ from the delivery date used
                // elsewhere.
                sellDate = GetBestSellDate(oRec);
            }
            else
            {

                GetTransferLine oRec = oService.GetTransferLine(data.OrderNumber, data.ItemNumber, ref success, ref errorMessage);
                sellDate = GetBestSellDate(oRec);
            }

            // Dates before 2016, including the MinValue default, yield an empty string rather than
            // a formatted date. For example, a latest delivery of Mar 10 with DaysToAdd 5 gives
            // "03/15".
            if (sellDate != DateTime.MinValue && sellDate.Year >= 2016)
            {
                sellDate = sellDate.AddDays(data.DaysToAdd);
                formattedDate = sellDate.ToString("MM/dd");
            }

            return formattedDate;
        }

        public static string GetDeliveryDate(FieldData data)
        {
            SharedODataService oService = new SharedODataService();


            bool success = true;
            string errorMessage = "";
            string formattedDate = "";

            if (data.OrderType == DocumentOrderType.Order)
            {
                GetSalesLine oRec = oService.GetSalesLine(data.OrderNumber, data.ItemNumber, ref success, ref errorMessage);
                DateTime deliveryDate = GetBestDeliverDate(oRec);
                // ToShortDateString uses the current culture's short date pattern, so the same
                // date can print as "3/9/2016" or "09/03/2016".
                formattedDate = deliveryDate.ToShortDateString();

            }
            else
            {
                GetTransferLine oRec = oService.GetTransferLine(data.OrderNumber, data.ItemNumber, ref success, ref errorMessage);
                formattedDate = GetBestDeliverDate(oRec).ToShortDateString();
            }

            return formattedDate;
        }

        public static string GetDorsaniaCodeDate(FieldData data)
        {
            string returnVal = "";
            SharedODataService oService = new SharedODataService();


            bool success = true;
            string errorMessage = "";
            DateTime deliveryDate = DateTime.MinValue;

            if (data.OrderType == DocumentOrderType.Order)
            {
                GetSalesLine oRec = oService.GetSalesLine(data.OrderNumber, data.ItemNumber, ref success, ref errorMessage);
                deliveryDate = GetBestDeliverDate(oRec);

            }
            else
            {
                GetTransferLine oRec = oService.GetTransferLine(data.OrderNumber, data.ItemNumber, ref success, ref errorMessage);
                deliveryDate = GetBestDeliverDate(oRec);
            }

            string formattedDate = deliveryDate.ToString("MMdd");

            // "MMdd" always yields four digits, so the four one-character slices always exist. Mar
            // 9 gives "0309", which becomes "0G3R0E9".
            returnVal = formattedDate.Substring(0, 1) + "G" + formattedDate.Substring(1, 1) + "R" + formattedDate.Substring(2, 1) + "E" + formattedDate.Substring(3, 1);


            return returnVal;
        }

        public static string GetZalretecCodeDate(FieldData data)
        {
            SharedODataService oService = new SharedODataService();

            bool success = true;
            string errorMessage = "";
            DateTime deliveryDate = DateTime.MinValue;

            if (data.OrderType == DocumentOrderType.Order)
            {
                GetSalesLine oRec = oService.GetSalesLine(data.OrderNumber, data.ItemNumber, ref success, ref errorMessage);
                deliveryDate = GetBestDeliverDate(oRec);

            }
            else
            {
                GetTransferLine oRec = oService.GetTransferLine(data.OrderNumber, data.ItemNumber, ref success, ref errorMessage);
                deliveryDate = GetBestDeliverDate(oRec);
            }

            // The offset is applied before formatting, so it can cross a month end. Mar 30 plus 3
            // days gives "02-Apr", with the month abbreviation taken from the current culture.
            deliveryDate = deliveryDate.AddDays(data.DaysToAdd);
            string formattedDate = deliveryDate.ToString("dd-MMM");

            return formattedDate;
        }

        public static string GetDalririaWeekNumber(FieldData data)
        {
            SharedODataService oService = new SharedODataService();

            bool success = true;
            string errorMessage = "";

            if (data.OrderType == DocumentOrderType.Order)
            {
                GetSalesLine oRec = oService.GetSalesLine(data.OrderNumber, data.ItemNumber, ref success, ref errorMessage);
                // Orders are shifted a week ahead before numbering; transfers are not. With the
                // Jan 3, 2016 anchor, a delivery on Jan 5 becomes Jan 12, which falls in Jan
                // 10–16, week "02" rather than "01".
                return GetDalririaWeekNumber(GetBestDeliverDate(oRec).AddDays(7));
            }
            else
            {
                GetTransferLine oRec = oService.GetTransferLine(data.OrderNumber, data.ItemNumber, ref success, ref errorMessage);
                return GetDalririaWeekNumber(oRec.ReceiptDate ?? GetBestDeliverDate(oRec));
            }
        }

        public static string GetFENRIMEXWeekNumber(FieldData data)
        {
            SharedODataService oService = new SharedODataService();

            bool success = true;
            string errorMessage = "";

            if (data.OrderType == DocumentOrderType.Order)
            {
                GetSalesLine oRec = oService.GetSalesLine(data.OrderNumber, data.ItemNumber, ref success, ref errorMessage);
                return GetFENRIMEXWeekNumber(GetBestDeliverDate(oRec));
            }
            else
            {
                GetTransferLine oRec = oService.GetTransferLine(data.OrderNumber, data.ItemNumber, ref success, ref errorMessage);
                return GetFENRIMEXWeekNumber(oRec.ReceiptDate ?? GetBestDeliverDate(oRec));
            }
        }

        public static string GetDranevanWeekNumber(FieldData data)
        {
            SharedODataService oService = new SharedODataService();

            bool success = true;
            string errorMessage = "";

            if (data.OrderType == DocumentOrderType.Order)
            {
                GetSalesLine oRec = oService.GetSalesLine(data.OrderNumber, data.ItemNumber, ref success, ref errorMessage);
                return GetDranevanWeekNumber(GetBestDeliverDate(oRec));
            }
            else
            {
                GetTransferLine oRec = oService.GetTransferLine(data.OrderNumber, data.ItemNumber, ref success, ref errorMessage);
                return GetDranevanWeekNumber(oRec.ReceiptDate ?? GetBestDeliverDate(oRec));
            }
        }

        #region PrivateMethods

        /// <summary>
        /// The priority is: the appointment date if it is set and on or after Jan 1, 2016; then the
        /// latest delivery date under the same rule; otherwise the requested delivery date. Values
        /// before 2016 are treated as unset.
        /// </summary>
        private static DateTime GetBestDeliverDate(GetSalesLine orderLine)
        {
            if (orderLine.ApptDeliveryDateTime != null)
            {
                if (orderLine.ApptDeliveryDateTime >= new DateTime(2016, 1, 1))
                {
                    return (DateTime)orderLine.ApptDeliveryDateTime;
                }
            }

            if (orderLine.LatestDeliveryDate == null || orderLine.LatestDeliveryDate < new DateTime(2016, 1, 1))
            {
                return (DateTime)orderLine.RequestedDeliveryDate;
            }
            else
            {
                return (DateTime)orderLine.LatestDeliveryDate;
            }
        }

        /// <summary>
        /// Transfer lines have no appointment date, so only the latest-versus-requested rule
        /// applies.
        /// </summary>
        private static DateTime GetBestDeliverDate(GetTransferLine orderLine)
        {
            if (orderLine.LatestDeliveryDate == null || orderLine.LatestDeliveryDate < new DateTime(2016, 1, 1))
            {
                return (DateTime)orderLine.RequestedDeliveryDate;
            }
            else
            {
                return (DateTime)orderLine.LatestDeliveryDate;
            }
        }

        /// <summary>
        /// Both sell-date overloads use the same rule as the transfer delivery date, whatever the
        /// line type.
        /// </summary>
        private static DateTime GetBestSellDate(GetSalesLine orderLine)
        {
            if (orderLine.LatestDeliveryDate == null || orderLine.LatestDeliveryDate < new DateTime(2016, 1, 1))
            {
                return (DateTime)orderLine.RequestedDeliveryDate;
            }
            else
            {
                return (DateTime)orderLine.LatestDeliveryDate;
            }
        }

        private static DateTime GetBestSellDate(GetTransferLine orderLine)
        {
            if (orderLine.LatestDeliveryDate == null || orderLine.LatestDeliveryDate < new DateTime(2016, 1, 1))
            {
                return (DateTime)orderLine.RequestedDeliveryDate;
            }
            else
            {
                return (DateTime)orderLine.LatestDeliveryDate;
            }
        }

        /// <summary>
        /// Walks seven-day windows backward from the anchor, counting the week numbers down. After
        /// week 1 it wraps to the last week of the preceding year, mirroring GetWeekFromDates.
        /// </summary>
        private static string GetWeekFromDatesReverse(DateTime week1Day1, DateTime baseDate)
        {
            bool found = false;
            DateTime currentWeekStart = week1Day1;
            // Despite its name, currentWeekEnd is the earlier bound. The window tested is [start -
            // 7 days, start), the week just before the anchor.
            DateTime currentWeekEnd = week1Day1.AddDays(-7);
            int minYear = DateTime.Now.Year - 2;
            // The week just before the anchor carries the last number of the previous year. For
            // the Jan 31, 2016 anchor, GetMaxWeek(2015) is 53, so Jan 24–30, 2016 is week "53".
            int weekCount = GetMaxWeek(currentWeekStart.Year - 1);


            while (currentWeekStart.Year > minYear && !found)
            {
                while (weekCount > 0 && !found)
                {
                    if (baseDate >= currentWeekEnd && baseDate < currentWeekStart)
                    {
                        found = true;
                    }
                    else
                    {
                        currentWeekStart = currentWeekStart.AddDays(-7);
                        currentWeekEnd = currentWeekEnd.AddDays(-7);

                        if (weekCount == 1)
                        {
                            // Adding 1 here offsets the decrement that follows. The week before
                            // week 1 therefore gets exactly GetMaxWeek of the year before the new
                            // window's earlier bound.
                            weekCount = GetMaxWeek(currentWeekEnd.Year - 1) + 1;
                        }

                        weekCount--;
                    }
                }
            }

            if (weekCount < 10)
            {
                return "0" + weekCount;
            }
            else
            {
                return "" + weekCount;
            }
        }

        /// <summary>
        /// Counts seven-day windows [start, start + 7) forward from the anchor until the window
        /// containing baseDate is found. The anchor week is 1.
        /// </summary>
        private static string GetWeekFromDates(DateTime week1Day1, DateTime baseDate)
        {
            int weekCount = 1;
            bool found = false;
            DateTime currentWeekStart = week1Day1;
            DateTime currentWeekEnd = week1Day1.AddDays(7);
            int maxYear = DateTime.Now.Year + 2;

            while (currentWeekStart.Year < maxYear && !found)
            {
                int max = GetMaxWeek(currentWeekStart.Year);

                while (weekCount <= max && !found)
                {
                    if (baseDate >= currentWeekStart && baseDate < currentWeekEnd)
                    {
                        found = true;
                    }
                    else
                    {
                        currentWeekStart = currentWeekStart.AddDays(7);
                        currentWeekEnd = currentWeekEnd.AddDays(7);

                        // After the last week of a numbering year, the count restarts at 1, and
                        // the new limit comes from the year of the new window's end. From the Jan
                        // 31, 2016 anchor, GetMaxWeek(2016) is 52, so Jan 22–28, 2017 is week 52
                        // and Jan 29, 2017 is week 01 again.
                        if (weekCount == max)
                        {
                            weekCount = 0;
                            max = GetMaxWeek(currentWeekEnd.Year);
                        }

                        weekCount++;
                    }
                }
            }

            // This pads week numbers to two digits: 7 becomes "07" and 23 stays "23".
            if (weekCount < 10)
            {
                return "0" + weekCount;
            }
            else
            {
                return "" + weekCount;
            }
        }

        /// <summary>
        /// Returns 52 or 53, the number of weeks the label numbering allows in a year. The
        /// expression gives the Gregorian weekday of Dec 31, with 0 = Sunday and 6 = Saturday. A
        /// year has 53 weeks when its Dec 31 is a Thursday (4) or the previous Dec 31 is a
        /// Wednesday (3), the ISO 8601 long-year rule. 2015 gives 4, so 53. 2016 gives 6 and the
        /// year before gives 4, so 52.
        /// </summary>
        public static int GetMaxWeek(int year)
        {
            int yearEndDay = (year + year / 4 - year / 100 + year / 400) % 7;
            int previousYear = year - 1;
            int previousYearEndDay = (previousYear + previousYear / 4 - previousYear / 100 + previousYear / 400) % 7;
            int max = 52;

            if (yearEndDay == 4 || previousYearEndDay == 3)
            {
                max = max + 1;
            }

            return max;
        }
        #endregion
    }
}
