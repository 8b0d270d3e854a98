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
    public class MailingInformation : INotifyPropertyChanged
    {
        private string subjectField;
        private MailAttachmentInformation attachmentField;
        private bool enableNotificationField;
        private string toField;
        private string bodyXsltIdentifierField;
        private string emailAccountIdentifierField;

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

        [XmlElement(Order = 1)]
        public MailAttachmentInformation Attachment
        {
            get { return attachmentField; }
            set
            {
                attachmentField = value;
                RaisePropertyChanged("Attachment");
            }
        }

        [XmlAttribute]
        public bool EnableNotification
        {
            get { return enableNotificationField; }
            set
            {
                enableNotificationField = value;
                RaisePropertyChanged("EnableNotification");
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
        public string EmailAccountIdentifier
        {
            get { return emailAccountIdentifierField; }
            set
            {
                emailAccountIdentifierField = value;
                RaisePropertyChanged("EmailAccountIdentifier");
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
