// Prints a calculated label field for an order line read from NAV.
// Usage: ShareUtilities.Example.exe <label type> <Order|Transfer> <order number> <item number> [days to add]
using System;
using ShareUtilities.CalculatedLabelClasses;

namespace ShareUtilities.Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var labelType = (LabelEnums.LabelType)Enum.Parse(typeof(LabelEnums.LabelType), args[0], true);
            var data = new FieldData
            {
                OrderType = (DocumentOrderType)Enum.Parse(typeof(DocumentOrderType), args[1], true),
                OrderNumber = args[2],
                ItemNumber = args[3],
                DaysToAdd = args.Length > 4 ? int.Parse(args[4]) : 0
            };
            Console.WriteLine(new CalculatedLabelFunctions().GetCalculatedField(labelType, data));
        }
    }
}
