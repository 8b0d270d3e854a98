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
    public class MailAttachmentInformation : INotifyPropertyChanged
    {
        private bool xmlField;
        private bool pdfField;
        private bool htmlField;
        private bool additionalDocumentsField;

        [XmlAttribute]
        public bool Xml
        {
            get { return xmlField; }
            set
            {
                xmlField = value;
                RaisePropertyChanged("Xml");
            }
        }

        [XmlAttribute]
        public bool Pdf
        {
            get { return pdfField; }
            set
            {
                pdfField = value;
                RaisePropertyChanged("Pdf");
            }
        }

        [XmlAttribute]
        public bool Html
        {
            get { return htmlField; }
            set
            {
                htmlField = value;
                RaisePropertyChanged("Html");
            }
        }

        [XmlAttribute]
        public bool AdditionalDocuments
        {
            get { return additionalDocumentsField; }
            set
            {
                additionalDocumentsField = value;
                RaisePropertyChanged("AdditionalDocuments");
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
