/*
 * Two document kinds: Order (value 0) and Transfer (value 1).
 */
namespace ShareUtilities.CalculatedLabelClasses
{
    public enum DocumentOrderType
    {
        Order,
        Transfer
    }
}
