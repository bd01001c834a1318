namespace obratia.e_szamla_InvoiceService {

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class InvoiceServiceClient : System.ServiceModel.ClientBase<obratia.e_szamla_InvoiceService.InvoiceService>, obratia.e_szamla_InvoiceService.InvoiceService {
        
        public InvoiceServiceClient() {
        }
        
        public InvoiceServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public InvoiceServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public InvoiceServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public InvoiceServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        obratia.e_szamla_InvoiceService.uploadInvoiceResponse obratia.e_szamla_InvoiceService.InvoiceService.uploadInvoice(obratia.e_szamla_InvoiceService.uploadInvoiceRequest request) {
            return base.Channel.uploadInvoice(request);
        }
        
        public void uploadInvoice(string sessionid, string partner, byte[] xml, byte[] meta, int displayable, int accomplished, int pro_forma, int notify, string pid, string other_emails, byte[] pdf, string attachment1_filename, byte[] attachment1_content, string attachment2_filename, byte[] attachment2_content, string attachment3_filename, byte[] attachment3_content, int embed) {
            obratia.e_szamla_InvoiceService.uploadInvoiceRequest inValue = new obratia.e_szamla_InvoiceService.uploadInvoiceRequest();
            inValue.sessionid = sessionid;
            inValue.partner = partner;
            inValue.xml = xml;
            inValue.meta = meta;
            inValue.displayable = displayable;
            inValue.accomplished = accomplished;
            inValue.pro_forma = pro_forma;
            inValue.notify = notify;
            inValue.pid = pid;
            inValue.other_emails = other_emails;
            inValue.pdf = pdf;
            inValue.attachment1_filename = attachment1_filename;
            inValue.attachment1_content = attachment1_content;
            inValue.attachment2_filename = attachment2_filename;
            inValue.attachment2_content = attachment2_content;
            inValue.attachment3_filename = attachment3_filename;
            inValue.attachment3_content = attachment3_content;
            inValue.embed = embed;
            obratia.e_szamla_InvoiceService.uploadInvoiceResponse retVal = ((obratia.e_szamla_InvoiceService.InvoiceService)(this)).uploadInvoice(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        obratia.e_szamla_InvoiceService.setStatusResponse obratia.e_szamla_InvoiceService.InvoiceService.setStatus(obratia.e_szamla_InvoiceService.setStatusRequest request) {
            return base.Channel.setStatus(request);
        }
        
        public void setStatus(string sessionid, string invoicenumber, string status, int pro_forma) {
            obratia.e_szamla_InvoiceService.setStatusRequest inValue = new obratia.e_szamla_InvoiceService.setStatusRequest();
            inValue.sessionid = sessionid;
            inValue.invoicenumber = invoicenumber;
            inValue.status = status;
            inValue.pro_forma = pro_forma;
            obratia.e_szamla_InvoiceService.setStatusResponse retVal = ((obratia.e_szamla_InvoiceService.InvoiceService)(this)).setStatus(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        obratia.e_szamla_InvoiceService.unsetStatusResponse obratia.e_szamla_InvoiceService.InvoiceService.unsetStatus(obratia.e_szamla_InvoiceService.unsetStatusRequest request) {
            return base.Channel.unsetStatus(request);
        }
        
        public void unsetStatus(string sessionid, string invoicenumber, string status, int pro_forma) {
            obratia.e_szamla_InvoiceService.unsetStatusRequest inValue = new obratia.e_szamla_InvoiceService.unsetStatusRequest();
            inValue.sessionid = sessionid;
            inValue.invoicenumber = invoicenumber;
            inValue.status = status;
            inValue.pro_forma = pro_forma;
            obratia.e_szamla_InvoiceService.unsetStatusResponse retVal = ((obratia.e_szamla_InvoiceService.InvoiceService)(this)).unsetStatus(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        obratia.e_szamla_InvoiceService.getStatusResponse obratia.e_szamla_InvoiceService.InvoiceService.getStatus(obratia.e_szamla_InvoiceService.getStatusRequest request) {
            return base.Channel.getStatus(request);
        }
        
        public string[] getStatus(string sessionid, string invoicenumber, string partner, int pro_forma) {
            obratia.e_szamla_InvoiceService.getStatusRequest inValue = new obratia.e_szamla_InvoiceService.getStatusRequest();
            inValue.sessionid = sessionid;
            inValue.invoicenumber = invoicenumber;
            inValue.partner = partner;
            inValue.pro_forma = pro_forma;
            obratia.e_szamla_InvoiceService.getStatusResponse retVal = ((obratia.e_szamla_InvoiceService.InvoiceService)(this)).getStatus(inValue);
            return retVal.status;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        obratia.e_szamla_InvoiceService.removeProformaResponse obratia.e_szamla_InvoiceService.InvoiceService.removeProforma(obratia.e_szamla_InvoiceService.removeProformaRequest request) {
            return base.Channel.removeProforma(request);
        }
        
        public void removeProforma(string sessionid, string invoicenumber, int notify) {
            obratia.e_szamla_InvoiceService.removeProformaRequest inValue = new obratia.e_szamla_InvoiceService.removeProformaRequest();
            inValue.sessionid = sessionid;
            inValue.invoicenumber = invoicenumber;
            inValue.notify = notify;
            obratia.e_szamla_InvoiceService.removeProformaResponse retVal = ((obratia.e_szamla_InvoiceService.InvoiceService)(this)).removeProforma(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        obratia.e_szamla_InvoiceService.sendInvoiceNotificationResponse obratia.e_szamla_InvoiceService.InvoiceService.sendInvoiceNotification(obratia.e_szamla_InvoiceService.sendInvoiceNotificationRequest request) {
            return base.Channel.sendInvoiceNotification(request);
        }
        
        public void sendInvoiceNotification(string sessionid, string[] invoicenumber) {
            obratia.e_szamla_InvoiceService.sendInvoiceNotificationRequest inValue = new obratia.e_szamla_InvoiceService.sendInvoiceNotificationRequest();
            inValue.sessionid = sessionid;
            inValue.invoicenumber = invoicenumber;
            obratia.e_szamla_InvoiceService.sendInvoiceNotificationResponse retVal = ((obratia.e_szamla_InvoiceService.InvoiceService)(this)).sendInvoiceNotification(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        obratia.e_szamla_InvoiceService.sendOverdueReminderResponse obratia.e_szamla_InvoiceService.InvoiceService.sendOverdueReminder(obratia.e_szamla_InvoiceService.sendOverdueReminderRequest request) {
            return base.Channel.sendOverdueReminder(request);
        }
        
        public void sendOverdueReminder(string sessionid, string[] invoicenumber) {
            obratia.e_szamla_InvoiceService.sendOverdueReminderRequest inValue = new obratia.e_szamla_InvoiceService.sendOverdueReminderRequest();
            inValue.sessionid = sessionid;
            inValue.invoicenumber = invoicenumber;
            obratia.e_szamla_InvoiceService.sendOverdueReminderResponse retVal = ((obratia.e_szamla_InvoiceService.InvoiceService)(this)).sendOverdueReminder(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        obratia.e_szamla_InvoiceService.sendPastdueReminderResponse obratia.e_szamla_InvoiceService.InvoiceService.sendPastdueReminder(obratia.e_szamla_InvoiceService.sendPastdueReminderRequest request) {
            return base.Channel.sendPastdueReminder(request);
        }
        
        public void sendPastdueReminder(string sessionid, string[] invoicenumber) {
            obratia.e_szamla_InvoiceService.sendPastdueReminderRequest inValue = new obratia.e_szamla_InvoiceService.sendPastdueReminderRequest();
            inValue.sessionid = sessionid;
            inValue.invoicenumber = invoicenumber;
            obratia.e_szamla_InvoiceService.sendPastdueReminderResponse retVal = ((obratia.e_szamla_InvoiceService.InvoiceService)(this)).sendPastdueReminder(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        obratia.e_szamla_InvoiceService.sendMessageFromCustomerResponse obratia.e_szamla_InvoiceService.InvoiceService.sendMessageFromCustomer(obratia.e_szamla_InvoiceService.sendMessageFromCustomerRequest request) {
            return base.Channel.sendMessageFromCustomer(request);
        }
        
        public void sendMessageFromCustomer(string sessionid, string[] invoicenumber, string message) {
            obratia.e_szamla_InvoiceService.sendMessageFromCustomerRequest inValue = new obratia.e_szamla_InvoiceService.sendMessageFromCustomerRequest();
            inValue.sessionid = sessionid;
            inValue.invoicenumber = invoicenumber;
            inValue.message = message;
            obratia.e_szamla_InvoiceService.sendMessageFromCustomerResponse retVal = ((obratia.e_szamla_InvoiceService.InvoiceService)(this)).sendMessageFromCustomer(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        obratia.e_szamla_InvoiceService.setProcessedResponse obratia.e_szamla_InvoiceService.InvoiceService.setProcessed(obratia.e_szamla_InvoiceService.setProcessedRequest request) {
            return base.Channel.setProcessed(request);
        }
        
        public void setProcessed(string sessionid, string partner, string invoicenumber) {
            obratia.e_szamla_InvoiceService.setProcessedRequest inValue = new obratia.e_szamla_InvoiceService.setProcessedRequest();
            inValue.sessionid = sessionid;
            inValue.partner = partner;
            inValue.invoicenumber = invoicenumber;
            obratia.e_szamla_InvoiceService.setProcessedResponse retVal = ((obratia.e_szamla_InvoiceService.InvoiceService)(this)).setProcessed(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        obratia.e_szamla_InvoiceService.setMetaResponse obratia.e_szamla_InvoiceService.InvoiceService.setMeta(obratia.e_szamla_InvoiceService.setMetaRequest request) {
            return base.Channel.setMeta(request);
        }
        
        public void setMeta(string sessionid, string invoicenumber, byte[] meta) {
            obratia.e_szamla_InvoiceService.setMetaRequest inValue = new obratia.e_szamla_InvoiceService.setMetaRequest();
            inValue.sessionid = sessionid;
            inValue.invoicenumber = invoicenumber;
            inValue.meta = meta;
            obratia.e_szamla_InvoiceService.setMetaResponse retVal = ((obratia.e_szamla_InvoiceService.InvoiceService)(this)).setMeta(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        obratia.e_szamla_InvoiceService.getMetaResponse obratia.e_szamla_InvoiceService.InvoiceService.getMeta(obratia.e_szamla_InvoiceService.getMetaRequest request) {
            return base.Channel.getMeta(request);
        }
        
        public byte[] getMeta(string sessionid, string invoicenumber, string partner) {
            obratia.e_szamla_InvoiceService.getMetaRequest inValue = new obratia.e_szamla_InvoiceService.getMetaRequest();
            inValue.sessionid = sessionid;
            inValue.invoicenumber = invoicenumber;
            inValue.partner = partner;
            obratia.e_szamla_InvoiceService.getMetaResponse retVal = ((obratia.e_szamla_InvoiceService.InvoiceService)(this)).getMeta(inValue);
            return retVal.meta;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        obratia.e_szamla_InvoiceService.payResponse obratia.e_szamla_InvoiceService.InvoiceService.pay(obratia.e_szamla_InvoiceService.payRequest request) {
            return base.Channel.pay(request);
        }
        
        public string pay(string sessionid, string partner, string invoicenumber, int bank_id, float amount, string currency, string return_url, string language, int invoice, string remark) {
            obratia.e_szamla_InvoiceService.payRequest inValue = new obratia.e_szamla_InvoiceService.payRequest();
            inValue.sessionid = sessionid;
            inValue.partner = partner;
            inValue.invoicenumber = invoicenumber;
            inValue.bank_id = bank_id;
            inValue.amount = amount;
            inValue.currency = currency;
            inValue.return_url = return_url;
            inValue.language = language;
            inValue.invoice = invoice;
            inValue.remark = remark;
            obratia.e_szamla_InvoiceService.payResponse retVal = ((obratia.e_szamla_InvoiceService.InvoiceService)(this)).pay(inValue);
            return retVal.url;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        obratia.e_szamla_InvoiceService.getInvoiceResponse obratia.e_szamla_InvoiceService.InvoiceService.getInvoice(obratia.e_szamla_InvoiceService.getInvoiceRequest request) {
            return base.Channel.getInvoice(request);
        }
        
        public byte[] getInvoice(string sessionid, string invoicenumber, string invoiceformat, string partner, int pro_forma) {
            obratia.e_szamla_InvoiceService.getInvoiceRequest inValue = new obratia.e_szamla_InvoiceService.getInvoiceRequest();
            inValue.sessionid = sessionid;
            inValue.invoicenumber = invoicenumber;
            inValue.invoiceformat = invoiceformat;
            inValue.partner = partner;
            inValue.pro_forma = pro_forma;
            obratia.e_szamla_InvoiceService.getInvoiceResponse retVal = ((obratia.e_szamla_InvoiceService.InvoiceService)(this)).getInvoice(inValue);
            return retVal.content;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        obratia.e_szamla_InvoiceService.getInvoicesResponse obratia.e_szamla_InvoiceService.InvoiceService.getInvoices(obratia.e_szamla_InvoiceService.getInvoicesRequest request) {
            return base.Channel.getInvoices(request);
        }
        
        public obratia.e_szamla_InvoiceService.getInvoicesResponseInvoice[] getInvoices(string sessionid, string type, string[] status, System.DateTime datefrom, System.DateTime dateto, string partner, int authenticated, int processed, int pro_forma) {
            obratia.e_szamla_InvoiceService.getInvoicesRequest inValue = new obratia.e_szamla_InvoiceService.getInvoicesRequest();
            inValue.sessionid = sessionid;
            inValue.type = type;
            inValue.status = status;
            inValue.datefrom = datefrom;
            inValue.dateto = dateto;
            inValue.partner = partner;
            inValue.authenticated = authenticated;
            inValue.processed = processed;
            inValue.pro_forma = pro_forma;
            obratia.e_szamla_InvoiceService.getInvoicesResponse retVal = ((obratia.e_szamla_InvoiceService.InvoiceService)(this)).getInvoices(inValue);
            return retVal.invoice;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        obratia.e_szamla_InvoiceService.getInvoicesForiPhoneResponse obratia.e_szamla_InvoiceService.InvoiceService.getInvoicesForiPhone(obratia.e_szamla_InvoiceService.getInvoicesForiPhoneRequest request) {
            return base.Channel.getInvoicesForiPhone(request);
        }
        
        public obratia.e_szamla_InvoiceService.getInvoicesForiPhoneResponseInvoice[] getInvoicesForiPhone(string sessionid, string type, string simplestatus, int limit) {
            obratia.e_szamla_InvoiceService.getInvoicesForiPhoneRequest inValue = new obratia.e_szamla_InvoiceService.getInvoicesForiPhoneRequest();
            inValue.sessionid = sessionid;
            inValue.type = type;
            inValue.simplestatus = simplestatus;
            inValue.limit = limit;
            obratia.e_szamla_InvoiceService.getInvoicesForiPhoneResponse retVal = ((obratia.e_szamla_InvoiceService.InvoiceService)(this)).getInvoicesForiPhone(inValue);
            return retVal.invoice;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        obratia.e_szamla_InvoiceService.getOnlinePaymentsResponse obratia.e_szamla_InvoiceService.InvoiceService.getOnlinePayments(obratia.e_szamla_InvoiceService.getOnlinePaymentsRequest request) {
            return base.Channel.getOnlinePayments(request);
        }
        
        public obratia.e_szamla_InvoiceService.getOnlinePaymentsResponsePayment[] getOnlinePayments(string sessionid, System.DateTime from, System.DateTime until, string partner, string invoicenumber, string transactionresult) {
            obratia.e_szamla_InvoiceService.getOnlinePaymentsRequest inValue = new obratia.e_szamla_InvoiceService.getOnlinePaymentsRequest();
            inValue.sessionid = sessionid;
            inValue.from = from;
            inValue.until = until;
            inValue.partner = partner;
            inValue.invoicenumber = invoicenumber;
            inValue.transactionresult = transactionresult;
            obratia.e_szamla_InvoiceService.getOnlinePaymentsResponse retVal = ((obratia.e_szamla_InvoiceService.InvoiceService)(this)).getOnlinePayments(inValue);
            return retVal.payment;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        obratia.e_szamla_InvoiceService.getTicketPaymentsResponse obratia.e_szamla_InvoiceService.InvoiceService.getTicketPayments(obratia.e_szamla_InvoiceService.getTicketPaymentsRequest request) {
            return base.Channel.getTicketPayments(request);
        }
        
        public obratia.e_szamla_InvoiceService.getTicketPaymentsResponsePayment[] getTicketPayments(string sessionid, System.DateTime from, System.DateTime until, string partner, string invoicenumber, string transactionresult) {
            obratia.e_szamla_InvoiceService.getTicketPaymentsRequest inValue = new obratia.e_szamla_InvoiceService.getTicketPaymentsRequest();
            inValue.sessionid = sessionid;
            inValue.from = from;
            inValue.until = until;
            inValue.partner = partner;
            inValue.invoicenumber = invoicenumber;
            inValue.transactionresult = transactionresult;
            obratia.e_szamla_InvoiceService.getTicketPaymentsResponse retVal = ((obratia.e_szamla_InvoiceService.InvoiceService)(this)).getTicketPayments(inValue);
            return retVal.payment;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        obratia.e_szamla_InvoiceService.createSignedPDFResponse obratia.e_szamla_InvoiceService.InvoiceService.createSignedPDF(obratia.e_szamla_InvoiceService.createSignedPDFRequest request) {
            return base.Channel.createSignedPDF(request);
        }
        
        public byte[] createSignedPDF(string sessionid, string invoicenumber, int returnpdf, int notify) {
            obratia.e_szamla_InvoiceService.createSignedPDFRequest inValue = new obratia.e_szamla_InvoiceService.createSignedPDFRequest();
            inValue.sessionid = sessionid;
            inValue.invoicenumber = invoicenumber;
            inValue.returnpdf = returnpdf;
            inValue.notify = notify;
            obratia.e_szamla_InvoiceService.createSignedPDFResponse retVal = ((obratia.e_szamla_InvoiceService.InvoiceService)(this)).createSignedPDF(inValue);
            return retVal.content;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        obratia.e_szamla_InvoiceService.previewPDFResponse obratia.e_szamla_InvoiceService.InvoiceService.previewPDF(obratia.e_szamla_InvoiceService.previewPDFRequest request) {
            return base.Channel.previewPDF(request);
        }
        
        public byte[] previewPDF(string sessionid, string partner, byte[] xml, byte[] meta, int pro_forma) {
            obratia.e_szamla_InvoiceService.previewPDFRequest inValue = new obratia.e_szamla_InvoiceService.previewPDFRequest();
            inValue.sessionid = sessionid;
            inValue.partner = partner;
            inValue.xml = xml;
            inValue.meta = meta;
            inValue.pro_forma = pro_forma;
            obratia.e_szamla_InvoiceService.previewPDFResponse retVal = ((obratia.e_szamla_InvoiceService.InvoiceService)(this)).previewPDF(inValue);
            return retVal.content;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        obratia.e_szamla_InvoiceService.getDirectLinkResponse obratia.e_szamla_InvoiceService.InvoiceService.getDirectLink(obratia.e_szamla_InvoiceService.getDirectLinkRequest request) {
            return base.Channel.getDirectLink(request);
        }
        
        public string getDirectLink(string sessionid, string invoicenumber, string partner) {
            obratia.e_szamla_InvoiceService.getDirectLinkRequest inValue = new obratia.e_szamla_InvoiceService.getDirectLinkRequest();
            inValue.sessionid = sessionid;
            inValue.invoicenumber = invoicenumber;
            inValue.partner = partner;
            obratia.e_szamla_InvoiceService.getDirectLinkResponse retVal = ((obratia.e_szamla_InvoiceService.InvoiceService)(this)).getDirectLink(inValue);
            return retVal.url;
        }
    }
}
