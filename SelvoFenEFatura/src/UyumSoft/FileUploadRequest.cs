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
    public class FileUploadRequest : INotifyPropertyChanged
    {
        private byte[] fileDataField;
        private string fileNameField;

        [XmlElement(DataType = "base64Binary", Order = 0)]
        public byte[] FileData
        {
            get { return fileDataField; }
            set
            {
                fileDataField = value;
                RaisePropertyChanged("FileData");
            }
        }

        [XmlAttribute]
        public string FileName
        {
            get { return fileNameField; }
            set
            {
                fileNameField = value;
                RaisePropertyChanged("FileName");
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
