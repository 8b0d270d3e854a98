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
    public class DateResponse : Response
    {
        private DateTime valueField;

        [XmlAttribute]
        public DateTime Value
        {
            get { return valueField; }
            set
            {
                valueField = value;
                RaisePropertyChanged("Value");
            }
        }
    }
}
