/*
 * Reads the text stored in a StringValue attribute on an enum member, found by reflection through
 * the member's name. GetStringValue returns null when the member carries no such attribute, and
 * the value passed must match a named member so that GetField finds a field.
 */
namespace BelriRen
{
    using System;
    using System.Reflection;

    public static class StringEnum
    {
        public static string GetStringValue(Enum value)
        {
            string str = null;
            Type type = value.GetType();
            FieldInfo field = type.GetField(value.ToString());
            StringValue[] customAttributes = field.GetCustomAttributes(typeof(StringValue), false) as StringValue[];
            if (customAttributes.Length > 0)
            {
                str = customAttributes[0].Value;
            }
            return str;
        }
    }

    public class StringValue : Attribute
    {
        private readonly string stringValue;

        public StringValue(string value)
        {
            this.stringValue = value;
        }

        public string Value
        {
            get
            {
                return this.stringValue;
            }
        }
    }
}
