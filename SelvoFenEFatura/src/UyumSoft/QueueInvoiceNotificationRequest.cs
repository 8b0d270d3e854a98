using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace SelvoFen.EFatura.UyumSoft
{
    [Serializable]
    [GeneratedCode("System.Xml", "4.8.9032.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://tempuri.org/")]
    public class QueueInvoiceNotificationRequest : INotifyPropertyChanged
    {
        private MailingInformation[] mailingField;
        private SmsMessageInformation[] messagingField;
        private string documentIdField;

        [XmlElement("Mailing", Order = 0)]
        public MailingInformation[] Mailing
        {
            get { return mailingField; }
            set
            {
                mailingField = value;
                RaisePropertyChanged("Mailing");
            }
        }

        [XmlElement("Messaging", Order = 1)]
        public SmsMessageInformation[] Messaging
        {
            get { return messagingField; }
            set
            {
                messagingField = value;
                RaisePropertyChanged("Messaging");
            }
        }

        [XmlAttribute]
        public string DocumentId
        {
            get { return documentIdField; }
            set
            {
                documentIdField = value;
                RaisePropertyChanged("DocumentId");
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
