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
    public class BinaryRequestData : INotifyPropertyChanged
    {
        private string hashField;
        private byte[] dataField;

        [XmlElement(Order = 0)]
        public string Hash
        {
            get { return hashField; }
            set
            {
                hashField = value;
                RaisePropertyChanged("Hash");
            }
        }

        [XmlElement(DataType = "base64Binary", Order = 1)]
        public byte[] Data
        {
            get { return dataField; }
            set
            {
                dataField = value;
                RaisePropertyChanged("Data");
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
