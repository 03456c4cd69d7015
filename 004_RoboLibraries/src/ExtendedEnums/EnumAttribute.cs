using System;
using System.Reflection;

namespace ExtendedEnums
{
    /// <summary>Base of the attributes that carry texts for enum members.</summary>
    public class EnumAttribute : Attribute
    {
    }

    public static class EnumAttributeExtension
    {
        /// <summary>The EnumAttribute on the member's field, or null when it has none.</summary>
        public static EnumAttribute GetAttribute(this Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            return field != null ? field.GetCustomAttribute<EnumAttribute>() : null;
        }
    }
}
