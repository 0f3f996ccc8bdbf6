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

#pragma warning restore 1591
}
