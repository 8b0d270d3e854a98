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
    public class EArchiveCancelInvoiceContext : INotifyPropertyChanged
    {
        private string invoiceIdField;
        private DateTime cancelDateField;

        [XmlAttribute]
        public string InvoiceId
        {
            get { return invoiceIdField; }
            set
            {
                invoiceIdField = value;
                RaisePropertyChanged("InvoiceId");
            }
        }

        [XmlAttribute]
        public DateTime CancelDate
        {
            get { return cancelDateField; }
            set
            {
                cancelDateField = value;
                RaisePropertyChanged("CancelDate");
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
