/*
 * Carries one named argument with its value and its declared type. The type is stored apart from
 * the value, so it is still available when the value is null.
 */
using System;

namespace Ixrora.Practices.Common.Light.Reflection
{
    public class DynamicCodeArgument
    {
        private string _Name;

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private object _Value;

        public object Value
        {
            get { return _Value; }
            set { _Value = value; }
        }

        private Type _ValueType;

        public Type ValueType
        {
            get { return _ValueType; }
            set { _ValueType = value; }
        }
    }
}
