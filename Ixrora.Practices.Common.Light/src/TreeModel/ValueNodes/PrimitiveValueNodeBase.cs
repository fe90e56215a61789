using System;

namespace Ixrora.Practices.Common.Light.TreeModel.ValueNodes
{
    /// <summary>
    /// Implementação nuclear genérica de um nó valor para uso na representação genérica de um atributo na camada de objetos do software.
    /// Este atributo implementa tipos valor nativos do .NET Framework.
    /// </summary>
    [Serializable]
    public class PrimitiveValueNodeBase<T> : ValueNodeBase<T>
    {
        /// <summary>
        /// Construtor padrão vazio.
        /// </summary>
        public PrimitiveValueNodeBase() { }

        /// <summary>
        /// Construtor que recebe o valor nativo.
        /// </summary>
        /// <param name="value">Valor a ser definido como nativo.</param>
        public PrimitiveValueNodeBase(T value) : base(value) { }
    }
}
