/*
 * Chooses which DocumentType text GetExtraOrderData accepts: sales or transfer.
 */
namespace ShareUtilities.SharedLibraries
{
    public enum OrderType
    {
        SalesOrder,
        TransferOrder
    }
}
