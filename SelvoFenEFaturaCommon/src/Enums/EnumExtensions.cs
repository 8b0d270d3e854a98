using System;
using System.Reflection;

namespace SelvoFen.Efatura.Common.Enums
{
    public static class EnumExtensions
    {
        /// <summary>
        /// The member's EnumDescription text, or the value's own name when it has none (an
        /// undefined number gives its digits).
        /// </summary>
        public static string ToDescription(this Enum value)
        {
            FieldInfo alan = value.GetType().GetField(value.ToString());
            EnumDescriptionAttribute aciklama = alan?.GetCustomAttribute<EnumDescriptionAttribute>();
            return aciklama != null ? aciklama.Description : value.ToString();
        }
    }
}
