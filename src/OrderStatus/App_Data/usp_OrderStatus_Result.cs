/*
 * Shape of one row returned by the order status stored procedure; each row becomes one order
 * status entry with a single detail in the service response.
 */
namespace OrderStatus.App_Data
{
    using System;
    
    public class usp_OrderStatus_Result
    {
        public string PurchaseOrderNumber { get; set; }
        public string FactoryOrderNumber { get; set; }
        public Nullable<int> StatusID { get; set; }
        public string StatusName { get; set; }
        public Nullable<System.DateTime> ExpectedShipDate { get; set; }
        public Nullable<System.DateTime> ExpectedDeliveryDate { get; set; }
        public string AdditionalExplanation { get; set; }
        public Nullable<bool> ResponseRequired { get; set; }
        public Nullable<System.DateTime> ValidTimestamp { get; set; }
    }
}
