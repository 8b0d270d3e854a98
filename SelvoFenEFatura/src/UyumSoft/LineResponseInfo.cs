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
    public class LineResponseInfo : INotifyPropertyChanged
    {
        private int lineNumberField;
        private string descriptionField;

        [XmlElement(Order = 0)]
        public int LineNumber
        {
            get { return lineNumberField; }
            set
            {
                lineNumberField = value;
                RaisePropertyChanged("LineNumber");
            }
        }

        [XmlElement(Order = 1)]
        public string Description
        {
            get { return descriptionField; }
            set
            {
                descriptionField = value;
                RaisePropertyChanged("Description");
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
