namespace obratia.e_szamla_InvoiceService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.e-szamla.hu/e-szamla/1.0", ConfigurationName="e_szamla_InvoiceService.InvoiceService")]
    public interface InvoiceService {
        
        // CODEGEN: Generating message contract since the wrapper name (uploadInvoiceRequest) of message uploadInvoiceRequest does not match the default value (uploadInvoice)
        [System.ServiceModel.OperationContractAttribute(Action="InvoiceService#uploadInvoice", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(obratia.e_szamla_InvoiceService.faultResponse), Action="InvoiceService#uploadInvoice", Name="faultResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        obratia.e_szamla_InvoiceService.uploadInvoiceResponse uploadInvoice(obratia.e_szamla_InvoiceService.uploadInvoiceRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (setStatusRequest) of message setStatusRequest does not match the default value (setStatus)
        [System.ServiceModel.OperationContractAttribute(Action="InvoiceService#setStatus", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(obratia.e_szamla_InvoiceService.faultResponse), Action="InvoiceService#setStatus", Name="faultResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        obratia.e_szamla_InvoiceService.setStatusResponse setStatus(obratia.e_szamla_InvoiceService.setStatusRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (unsetStatusRequest) of message unsetStatusRequest does not match the default value (unsetStatus)
        [System.ServiceModel.OperationContractAttribute(Action="InvoiceService#unsetStatus", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(obratia.e_szamla_InvoiceService.faultResponse), Action="InvoiceService#unsetStatus", Name="faultResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        obratia.e_szamla_InvoiceService.unsetStatusResponse unsetStatus(obratia.e_szamla_InvoiceService.unsetStatusRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (getStatusRequest) of message getStatusRequest does not match the default value (getStatus)
        [System.ServiceModel.OperationContractAttribute(Action="InvoiceService#getStatus", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(obratia.e_szamla_InvoiceService.faultResponse), Action="InvoiceService#getStatus", Name="faultResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="status")]
        obratia.e_szamla_InvoiceService.getStatusResponse getStatus(obratia.e_szamla_InvoiceService.getStatusRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (removeProformaRequest) of message removeProformaRequest does not match the default value (removeProforma)
        [System.ServiceModel.OperationContractAttribute(Action="InvoiceService#removeProforma", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(obratia.e_szamla_InvoiceService.faultResponse), Action="InvoiceService#removeProforma", Name="faultResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        obratia.e_szamla_InvoiceService.removeProformaResponse removeProforma(obratia.e_szamla_InvoiceService.removeProformaRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (sendInvoiceNotificationRequest) of message sendInvoiceNotificationRequest does not match the default value (sendInvoiceNotification)
        [System.ServiceModel.OperationContractAttribute(Action="InvoiceService#sendInvoiceNotification", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(obratia.e_szamla_InvoiceService.faultResponse), Action="InvoiceService#sendInvoiceNotification", Name="faultResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        obratia.e_szamla_InvoiceService.sendInvoiceNotificationResponse sendInvoiceNotification(obratia.e_szamla_InvoiceService.sendInvoiceNotificationRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (sendOverdueReminderRequest) of message sendOverdueReminderRequest does not match the default value (sendOverdueReminder)
        [System.ServiceModel.OperationContractAttribute(Action="InvoiceService#sendOverdueReminder", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(obratia.e_szamla_InvoiceService.faultResponse), Action="InvoiceService#sendOverdueReminder", Name="faultResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        obratia.e_szamla_InvoiceService.sendOverdueReminderResponse sendOverdueReminder(obratia.e_szamla_InvoiceService.sendOverdueReminderRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (sendPastdueReminderRequest) of message sendPastdueReminderRequest does not match the default value (sendPastdueReminder)
        [System.ServiceModel.OperationContractAttribute(Action="InvoiceService#sendPastdueReminder", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(obratia.e_szamla_InvoiceService.faultResponse), Action="InvoiceService#sendPastdueReminder", Name="faultResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        obratia.e_szamla_InvoiceService.sendPastdueReminderResponse sendPastdueReminder(obratia.e_szamla_InvoiceService.sendPastdueReminderRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (sendMessageFromCustomerRequest) of message sendMessageFromCustomerRequest does not match the default value (sendMessageFromCustomer)
        [System.ServiceModel.OperationContractAttribute(Action="InvoiceService#sendMessageFromCustomer", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(obratia.e_szamla_InvoiceService.faultResponse), Action="InvoiceService#sendMessageFromCustomer", Name="faultResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        obratia.e_szamla_InvoiceService.sendMessageFromCustomerResponse sendMessageFromCustomer(obratia.e_szamla_InvoiceService.sendMessageFromCustomerRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (setProcessedRequest) of message setProcessedRequest does not match the default value (setProcessed)
        [System.ServiceModel.OperationContractAttribute(Action="InvoiceService#setProcessed", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(obratia.e_szamla_InvoiceService.faultResponse), Action="InvoiceService#setProcessed", Name="faultResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        obratia.e_szamla_InvoiceService.setProcessedResponse setProcessed(obratia.e_szamla_InvoiceService.setProcessedRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (setMetaRequest) of message setMetaRequest does not match the default value (setMeta)
        [System.ServiceModel.OperationContractAttribute(Action="InvoiceService#setMeta", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(obratia.e_szamla_InvoiceService.faultResponse), Action="InvoiceService#setMeta", Name="faultResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        obratia.e_szamla_InvoiceService.setMetaResponse setMeta(obratia.e_szamla_InvoiceService.setMetaRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (getMetaRequest) of message getMetaRequest does not match the default value (getMeta)
        [System.ServiceModel.OperationContractAttribute(Action="InvoiceService#getMeta", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(obratia.e_szamla_InvoiceService.faultResponse), Action="InvoiceService#getMeta", Name="faultResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="meta")]
        obratia.e_szamla_InvoiceService.getMetaResponse getMeta(obratia.e_szamla_InvoiceService.getMetaRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (payRequest) of message payRequest does not match the default value (pay)
        [System.ServiceModel.OperationContractAttribute(Action="InvoiceService#pay", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(obratia.e_szamla_InvoiceService.faultResponse), Action="InvoiceService#pay", Name="faultResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="url")]
        obratia.e_szamla_InvoiceService.payResponse pay(obratia.e_szamla_InvoiceService.payRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (getInvoiceRequest) of message getInvoiceRequest does not match the default value (getInvoice)
        [System.ServiceModel.OperationContractAttribute(Action="InvoiceService#getInvoice", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(obratia.e_szamla_InvoiceService.faultResponse), Action="InvoiceService#getInvoice", Name="faultResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="content")]
        obratia.e_szamla_InvoiceService.getInvoiceResponse getInvoice(obratia.e_szamla_InvoiceService.getInvoiceRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (getInvoicesRequest) of message getInvoicesRequest does not match the default value (getInvoices)
        [System.ServiceModel.OperationContractAttribute(Action="InvoiceService#getInvoices", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(obratia.e_szamla_InvoiceService.faultResponse), Action="InvoiceService#getInvoices", Name="faultResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="invoice")]
        obratia.e_szamla_InvoiceService.getInvoicesResponse getInvoices(obratia.e_szamla_InvoiceService.getInvoicesRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (getInvoicesForiPhoneRequest) of message getInvoicesForiPhoneRequest does not match the default value (getInvoicesForiPhone)
        [System.ServiceModel.OperationContractAttribute(Action="InvoiceService#getInvoicesForiPhone", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(obratia.e_szamla_InvoiceService.faultResponse), Action="InvoiceService#getInvoicesForiPhone", Name="faultResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="invoice")]
        obratia.e_szamla_InvoiceService.getInvoicesForiPhoneResponse getInvoicesForiPhone(obratia.e_szamla_InvoiceService.getInvoicesForiPhoneRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (getOnlinePaymentsRequest) of message getOnlinePaymentsRequest does not match the default value (getOnlinePayments)
        [System.ServiceModel.OperationContractAttribute(Action="InvoiceService#getOnlinePayments", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(obratia.e_szamla_InvoiceService.faultResponse), Action="InvoiceService#getOnlinePayments", Name="faultResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="payment")]
        obratia.e_szamla_InvoiceService.getOnlinePaymentsResponse getOnlinePayments(obratia.e_szamla_InvoiceService.getOnlinePaymentsRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (getTicketPaymentsRequest) of message getTicketPaymentsRequest does not match the default value (getTicketPayments)
        [System.ServiceModel.OperationContractAttribute(Action="InvoiceService#getTicketPayments", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(obratia.e_szamla_InvoiceService.faultResponse), Action="InvoiceService#getTicketPayments", Name="faultResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="payment")]
        obratia.e_szamla_InvoiceService.getTicketPaymentsResponse getTicketPayments(obratia.e_szamla_InvoiceService.getTicketPaymentsRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (createSignedPDFRequest) of message createSignedPDFRequest does not match the default value (createSignedPDF)
        [System.ServiceModel.OperationContractAttribute(Action="InvoiceService#createSignedPDF", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(obratia.e_szamla_InvoiceService.faultResponse), Action="InvoiceService#createSignedPDF", Name="faultResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="content")]
        obratia.e_szamla_InvoiceService.createSignedPDFResponse createSignedPDF(obratia.e_szamla_InvoiceService.createSignedPDFRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (previewPDFRequest) of message previewPDFRequest does not match the default value (previewPDF)
        [System.ServiceModel.OperationContractAttribute(Action="InvoiceService#previewPDF", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(obratia.e_szamla_InvoiceService.faultResponse), Action="InvoiceService#previewPDF", Name="faultResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="content")]
        obratia.e_szamla_InvoiceService.previewPDFResponse previewPDF(obratia.e_szamla_InvoiceService.previewPDFRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (getDirectLinkRequest) of message getDirectLinkRequest does not match the default value (getDirectLink)
        [System.ServiceModel.OperationContractAttribute(Action="InvoiceService#getDirectLink", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(obratia.e_szamla_InvoiceService.faultResponse), Action="InvoiceService#getDirectLink", Name="faultResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="url")]
        obratia.e_szamla_InvoiceService.getDirectLinkResponse getDirectLink(obratia.e_szamla_InvoiceService.getDirectLinkRequest request);
    }
}
