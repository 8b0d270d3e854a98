using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace SelvoFen.EFatura.UyumSoft
{
    [Serializable]
    [XmlInclude(typeof(ResponseOfWhoAmIInfo))]
    [XmlInclude(typeof(SummaryReportResponse))]
    [XmlInclude(typeof(ResponseOfEnvelopeData))]
    [XmlInclude(typeof(EnvelopeResponse))]
    [XmlInclude(typeof(ByteArrayResponse))]
    [XmlInclude(typeof(CloneInvoiceServiceResponse))]
    [XmlInclude(typeof(InvoiceStatusWithLogResponse))]
    [XmlInclude(typeof(InvoiceViewResponse))]
    [XmlInclude(typeof(InvoiceIdentitiesResponse))]
    [XmlInclude(typeof(InvoiceGtbInfoResponse))]
    [XmlInclude(typeof(OutboxInvoiceListResponse))]
    [XmlInclude(typeof(DocumentResponseStatusResponse))]
    [XmlInclude(typeof(InvoiceStatusResponse))]
    [XmlInclude(typeof(InvoiceDataResponse))]
    [XmlInclude(typeof(InvoicesDataResponse))]
    [XmlInclude(typeof(InvoiceResponse))]
    [XmlInclude(typeof(InboxInvoiceListResponse))]
    [XmlInclude(typeof(InvoicesResponse))]
    [XmlInclude(typeof(StringElementResponse))]
    [XmlInclude(typeof(UserAliassesResponse))]
    [XmlInclude(typeof(SystemUsersResponse))]
    [XmlInclude(typeof(FlagResponse))]
    [XmlInclude(typeof(StringResponse))]
    [XmlInclude(typeof(DateResponse))]
    [GeneratedCode("System.Xml", "4.8.9032.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://tempuri.org/")]
    public class Response : INotifyPropertyChanged
    {
        private bool isSuccededField;
        private string messageField;

        [XmlAttribute]
        public bool IsSucceded
        {
            get { return isSuccededField; }
            set
            {
                isSuccededField = value;
                RaisePropertyChanged("IsSucceded");
            }
        }

        [XmlAttribute]
        public string Message
        {
            get { return messageField; }
            set
            {
                messageField = value;
                RaisePropertyChanged("Message");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
