/*
 * Maps enum members to display labels given by this attribute and back again, falling back to the
 * member name when a member has no label.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Ixrora.Practices.Common.Light.Reflection
{
    public class TypeLabelAttribute : Attribute
    {
        public TypeLabelAttribute(string label)
        {
            // An empty label is rejected as well as a null one, both with ArgumentNullException.
            if (string.IsNullOrEmpty(label))
                throw new ArgumentNullException("label");

            Label = label;
        }

        private string _Label;

        public string Label
        {
            get { return _Label; }
            set { _Label = value; }
        }

        public static string GetTypeLabel(Enum value)
        {
            // Finds the enum field by the value's name, so a member Open marked with label
            // "Opened" yields "Opened", while an unmarked Open yields "Open".
            FieldInfo fi = value.GetType().GetField(value.ToString());
            TypeLabelAttribute[] attributes = (TypeLabelAttribute[])fi.GetCustomAttributes(typeof(TypeLabelAttribute), false);

            return attributes.Length > 0 ? attributes[0].Label : value.ToString();
        }

        public static Enum GetValue(Type enumType, string label)
        {
            Array vals = Enum.GetValues(enumType);
            Dictionary<string, Enum> dic = new Dictionary<string, Enum>();
            string enumLbl;
            // Builds a label-to-value table over every member, so two members sharing a label
            // throw even when neither is the one asked for.
            foreach (Enum val in vals)
            {
                enumLbl = TypeLabelAttribute.GetTypeLabel(val);

                if (!dic.ContainsKey(enumLbl))
                    dic.Add(enumLbl, val);
                else
                    throw new InvalidOperationException(string.Format("The Enum \"{0}\" has more than one enum value with the label: \"{1}\"!", enumType.AssemblyQualifiedName, enumLbl));
            }
            // A label that matches no member throws KeyNotFoundException from the dictionary
            // indexer.
            return dic[label];
        }
    }
}
