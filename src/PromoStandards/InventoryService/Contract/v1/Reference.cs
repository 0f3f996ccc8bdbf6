namespace PromoStandards.InventoryService.Contract.v1 {

#pragma warning disable 1591

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.2152")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.promostandards.org/WSDL/OrderStatusService/1.0.0/")]
    public enum GetOrderStatusDetailsResponseOrderStatusOrderStatusDetailStatusID {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("10")]
        Item10,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("11")]
        Item11,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("20")]
        Item20,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("20")]
        Item201,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("30")]
        Item30,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("40")]
        Item40,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("41")]
        Item41,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("42")]
        Item42,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("43")]
        Item43,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("44")]
        Item44,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("60")]
        Item60,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("70")]
        Item70,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("75")]
        Item75,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("80")]
        Item80,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("99")]
        Item99,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.promostandards.org/WSDL/OrderStatusService/1.0.0/", ConfigurationName="PromoStandards.InventoryService.Contract.v1.OrderStatusService")]
    public interface OrderStatusService {
        
        [System.ServiceModel.OperationContractAttribute(Action="getOrderStatusDetails")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        getOrderStatusDetailsResponse1 getOrderStatusDetails(getOrderStatusDetailsRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="getOrderStatusTypes")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        getOrderStatusTypesResponse1 getOrderStatusTypes(getOrderStatusTypesRequest1 request);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getOrderStatusDetailsRequest1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.promostandards.org/WSDL/OrderStatusService/1.0.0/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.promostandards.org/WSDL/OrderStatusService/1.0.0/")]
        public PromoStandards.InventoryService.Contract.v1.GetOrderStatusDetailsRequest GetOrderStatusDetailsRequest;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getOrderStatusDetailsResponse1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.promostandards.org/WSDL/OrderStatusService/1.0.0/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.promostandards.org/WSDL/OrderStatusService/1.0.0/")]
        public PromoStandards.InventoryService.Contract.v1.GetOrderStatusDetailsResponse GetOrderStatusDetailsResponse;
        
        public getOrderStatusDetailsResponse1() {
        }
        
        public getOrderStatusDetailsResponse1(PromoStandards.InventoryService.Contract.v1.GetOrderStatusDetailsResponse GetOrderStatusDetailsResponse) {
            this.GetOrderStatusDetailsResponse = GetOrderStatusDetailsResponse;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getOrderStatusTypesRequest1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.promostandards.org/WSDL/OrderStatusService/1.0.0/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.promostandards.org/WSDL/OrderStatusService/1.0.0/")]
        public PromoStandards.InventoryService.Contract.v1.GetOrderStatusTypesRequest GetOrderStatusTypesRequest;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getOrderStatusTypesResponse1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.promostandards.org/WSDL/OrderStatusService/1.0.0/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.promostandards.org/WSDL/OrderStatusService/1.0.0/")]
        public PromoStandards.InventoryService.Contract.v1.GetOrderStatusTypesResponse GetOrderStatusTypesResponse;
        
        public getOrderStatusTypesResponse1(PromoStandards.InventoryService.Contract.v1.GetOrderStatusTypesResponse GetOrderStatusTypesResponse) {
            this.GetOrderStatusTypesResponse = GetOrderStatusTypesResponse;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.2152")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.promostandards.org/WSDL/OrderStatusService/1.0.0/")]
    public partial class GetOrderStatusDetailsRequest {
        
        public string wsVersion { get; set; }
        
        public string id { get; set; }
        
        public string password { get; set; }
        
        public int queryType { get; set; }
        
        public string referenceNumber { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> statusTimeStamp { get; set; }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.2152")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.promostandards.org/WSDL/OrderStatusService/1.0.0/")]
    public partial class GetOrderStatusDetailsResponse {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("OrderStatus", IsNullable=false)]
        public PromoStandards.InventoryService.Contract.v1.GetOrderStatusDetailsResponseOrderStatus[] OrderStatusArray { get; set; }
        
        public string errorMessage { get; set; }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.2152")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.promostandards.org/WSDL/OrderStatusService/1.0.0/")]
    public partial class GetOrderStatusDetailsResponseOrderStatus {
        
        public string purchaseOrderNumber { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("OrderStatusDetail", IsNullable=false)]
        public PromoStandards.InventoryService.Contract.v1.GetOrderStatusDetailsResponseOrderStatusOrderStatusDetail[] OrderStatusDetailArray { get; set; }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.2152")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.promostandards.org/WSDL/OrderStatusService/1.0.0/")]
    public partial class GetOrderStatusDetailsResponseOrderStatusOrderStatusDetail {
        
        public string factoryOrderNumber { get; set; }
        
        public PromoStandards.InventoryService.Contract.v1.GetOrderStatusDetailsResponseOrderStatusOrderStatusDetailStatusID statusID { get; set; }
        
        public string statusName { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> expectedShipDate { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool expectedShipDateSpecified { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> expectedDeliveryDate { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool expectedDeliveryDateSpecified { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("RespondTo", IsNullable=false)]
        public PromoStandards.InventoryService.Contract.v1.GetOrderStatusDetailsResponseOrderStatusOrderStatusDetailRespondTo[] ResponseToArray { get; set; }
        
        public string additionalExplanation { get; set; }
        
        public bool responseRequired { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool responseRequiredSpecified { get; set; }
        
        public System.DateTime validTimestamp { get; set; }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.2152")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.promostandards.org/WSDL/OrderStatusService/1.0.0/")]
    public partial class GetOrderStatusDetailsResponseOrderStatusOrderStatusDetailRespondTo {
        
        public string name { get; set; }
        
        public string emailAddress { get; set; }
        
        public string phoneNumber { get; set; }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.2152")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.promostandards.org/WSDL/OrderStatusService/1.0.0/")]
    public partial class GetOrderStatusTypesRequest {
        
        public string wsVersion { get; set; }
        
        public string id { get; set; }
        
        public string password { get; set; }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.2152")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.promostandards.org/WSDL/OrderStatusService/1.0.0/")]
    public partial class GetOrderStatusTypesResponse {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Status", IsNullable=false)]
        public PromoStandards.InventoryService.Contract.v1.GetOrderStatusTypesResponseStatus[] StatusArray { get; set; }
        
        public string errorMessage { get; set; }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.2152")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.promostandards.org/WSDL/OrderStatusService/1.0.0/")]
    public partial class GetOrderStatusTypesResponseStatus {
        
        public int id { get; set; }
        
        public string name { get; set; }
    }

#pragma warning restore 1591
}
