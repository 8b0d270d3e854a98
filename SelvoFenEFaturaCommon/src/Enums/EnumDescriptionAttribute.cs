using System;

namespace SelvoFen.Efatura.Common.Enums
{
    /// <summary>
    /// The readable text of an enum member; ToDescription reads it back.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumDescriptionAttribute : Attribute
    {
        public EnumDescriptionAttribute(string description)
        {
            Description = description;
        }

        public string Description { get; set; }
    }
}
