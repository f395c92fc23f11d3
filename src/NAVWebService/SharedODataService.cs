/*
 * Fetches one sales line, one transfer line or one extra-order record by document number, using
 * OData $filter queries on the inherited GCOData sources. Each lookup escapes its arguments, runs
 * the query and keeps the first matching row. It reports through the ref success and message pair
 * instead of throwing: a missing row or any exception gives false, a message and a null result.
 * GetExtraOrderData also picks rows by OrderType after the query returns.
 */
using NAVWebService;
using NAVWebService.ServiceReferenceNAVOData;
using System;

namespace ShareUtilities.SharedLibraries
{
    public class SharedODataService : global::NAVWebService.Services
    {
        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted OData string literal,
        /// e.g. O'Neil becomes O''Neil; null becomes an empty string.
        /// </summary>
        private static string EscapeODataLiteral(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        #region GetSalesLine
        public GetSalesLine GetSalesLine(string orderNumber, string itemNo,
        ref bool success, ref string message)
        {

            // Both ref outputs are reset first, so values left by an earlier call never survive a
            // successful lookup.
            success = true;
            message = "";
            GetSalesLine oSalesLine = null;
            try
            {
                oSalesLine = null;
                // Type eq 'Item' keeps out other line types on the same document that share the
                // same No.
                var queryfilter = string.Format("DocumentNo eq '{0}' and No eq '{1}' and Type eq 'Item' ",
                    EscapeODataLiteral(orderNumber), EscapeODataLiteral(itemNo));
                var qryGetSalesLine =
                    GCOData.GetSalesLine
                    .AddQueryOption("$filter", queryfilter)
                    .Execute();

                // Only the first row from the executed query is kept; any further matches are
                // ignored.
                foreach (var oline in qryGetSalesLine)
                {
                    oSalesLine = oline;
                    break;
                }
                if (oSalesLine == null)
                {
                    success = false;
                    message = "No Sales Line Data found for: "
                        + orderNumber + " and item number: " + itemNo;

                    return null;
                }
            }
            catch (Exception e)
            {
                // Any failure while building or running the query becomes a false success and a
                // prefixed message rather than propagating.
                success = false;
                message = "internal error: Error Message: " + e.Message;
                return null;
            }
            return oSalesLine;
        }
        #endregion GetSalesLine

        #region GetTransferLine
        public GetTransferLine GetTransferLine(string orderNumber, string itemNo,
            ref bool success, ref string message)
        {
            success = true; message = "";
            GetTransferLine oTransferLine = null;
            try
            {
                oTransferLine = null;
                // Transfer lines are matched on ItemNo with no line-type condition, unlike
                // GetSalesLine.
                var queryfilter = string.Format("DocumentNo eq '{0}' and ItemNo eq '{1}' ",
                    EscapeODataLiteral(orderNumber), EscapeODataLiteral(itemNo));
                var qryGetTransferLine =
                    GCOData.GetTransferLine
                    .AddQueryOption("$filter", queryfilter)
                    .Execute();

                foreach (var oline in qryGetTransferLine)
                {
                    oTransferLine = oline;
                    
                    break;
                }
                if (oTransferLine == null)
                {
                    success = false;
                    message = "No Transfer Line Data found for: "
                        + orderNumber + " and item number: " + itemNo;

                    return null;
                }
            }
            catch (Exception e)
            {
                success = false;
                message = "internal error: Error Message: " + e.Message;
                return null;
            }
            return oTransferLine;
        }
        #endregion GetTransferLine

        #region GetExtraOrderData
        public GetExtraOrderData GetExtraOrderData(string orderNumber, OrderType orderType,
            ref bool success, ref string message)
        {
            success = true;
            message = "";
            GetExtraOrderData oExtraOrderData = null;

            try
            {
                oExtraOrderData = null;
                // The server filter is by document number only, so rows of every document kind
                // come back and the kind is checked in the loop below.
                var queryfilter = string.Format("DocumentNo eq '{0}' ", EscapeODataLiteral(orderNumber));
                var qryGetExtraOrderData =
                    GCOData.GetExtraOrderData
                    .AddQueryOption("$filter", queryfilter)
                    .Execute();

                

                // Takes the first row whose DocumentType equals Order for SalesOrder or Transfer
                // Order for TransferOrder, ignoring case; e.g. rows typed Transfer Order then
                // Order with SalesOrder return the second row.
                foreach (var oline in qryGetExtraOrderData)
                {
                    if (orderType == OrderType.SalesOrder)
                    {
                        if (string.Equals(oline.DocumentType, "Order", StringComparison.InvariantCultureIgnoreCase))
                        {
                            oExtraOrderData = oline;
                            break;
                        }
                    }
                    else
                    {
                        if (orderType == OrderType.TransferOrder)
                        {
                            if (string.Equals(oline.DocumentType, "Transfer Order", StringComparison.InvariantCultureIgnoreCase))
                            {
                                oExtraOrderData = oline;
                                break;
                            }
                        }
                    }
                }
                // Reached when no rows came back, when none had the wanted DocumentType, or when
                // orderType is neither enum member.
                if (oExtraOrderData == null)
                {
                    success = false;
                    message = "No Extra Order Data found for: " + orderNumber;
                    return null;
                }
            }
            catch (Exception e)
            {
                success = false;
                message = "internal error: Error Message: " + e.Message;
                return null;
            }
            return oExtraOrderData;
        }

        #endregion GetExtraOrderData

    }
}
