/*
 * Holds an optional struct value as T? and also exposes it as a string wrapper. Reading gives the
 * value's text or null. Writing goes through ValueNodeBase.SetValue, so empty text clears the
 * value and other text is parsed only where SetValueFromStringInternal is overridden.
 */
using System;

using Ixrora.Practices.Common.Light.TreeModel.ValueNodes;

namespace Ixrora.Practices.Common.Light.TreeModel.ValueNodes
{
    /// <summary>
    /// Nó especial baseado no uso de atributos nullable de tipos especiais,
    /// Isso se dá com estruturas. Para estruturas, comumente essa abordagem é utilizada pelo framework,
    /// Pois tipos de valor não toleram valores nulos, logo eles devem ser declarados como 
    /// Nullable (XXXX?), pois os valores serão verificados mais tarde
    /// Aqui nós necessitamos da abordagem que faz com que os valores sejam verificados em tempo de execução, 
    /// e também com que os valores sejam convertidos para string para poder retornar o valor como string por consequência...
    /// </summary>
    /// <typeparam name="T">Atributo mapeado pelo tipo genérico (deve ser uma estrutura, mas ainda assim, é nullable)</typeparam>
    [Serializable]
    public class NullableValueNode<T> : PrimitiveValueNodeBase<T?>, Expressions.IValueWrapper<string> where T : struct
    {
        /// <summary>
        /// Construtor padrão vazio.
        /// </summary>
        public NullableValueNode() { }
        /// <summary>
        /// Construtor padrão.
        /// </summary>
        /// <param name="value">Valor nativo do atributo do tipo em referência.</param>
        public NullableValueNode(T? value) : base(value) { }

        #region IValueWrapper<string> Members

        public void SetValue(T? value)
        {
            Value = value;
        }
        string Expressions.IValueWrapper<string>.Value
        {
            get
            {
                // Null when there is no value, otherwise the struct's own ToString.
                string ret = null;
                if (HasValue)
                    ret = Value.ToString();
                return ret;
            }
            set
            {
                // Non-empty text is ignored unless a subclass parses it.
                base.SetValue(value);
            }
        }

        #endregion
    }

    public class TimeSpanTestAttribute : NullableValueNode<TimeSpan>
    {
        protected override void SetValueFromStringInternal(string value)
        {
            // TimeSpan.Parse throws FormatException for unreadable text; for example, 01:30:00
            // becomes one hour thirty minutes.
            Value = TimeSpan.Parse(value);
        }
    }
}
