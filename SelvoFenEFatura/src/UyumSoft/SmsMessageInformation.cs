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
    public class SmsMessageInformation : INotifyPropertyChanged
    {
        private string subjectField;
        private string toField;
        private string bodyXsltIdentifierField;
        private string smsAccountIdentifierField;

        [XmlElement(Order = 0)]
        public string Subject
        {
            get { return subjectField; }
            set
            {
                subjectField = value;
                RaisePropertyChanged("Subject");
            }
        }

        [XmlAttribute]
        public string To
        {
            get { return toField; }
            set
            {
                toField = value;
                RaisePropertyChanged("To");
            }
        }

        [XmlAttribute]
        public string BodyXsltIdentifier
        {
            get { return bodyXsltIdentifierField; }
            set
            {
                bodyXsltIdentifierField = value;
                RaisePropertyChanged("BodyXsltIdentifier");
            }
        }

        [XmlAttribute]
        public string SmsAccountIdentifier
        {
            get { return smsAccountIdentifierField; }
            set
            {
                smsAccountIdentifierField = value;
                RaisePropertyChanged("SmsAccountIdentifier");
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
