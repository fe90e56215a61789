/*
 * Extends the value-list support to nullable structs and adds a conversion to a list of plain,
 * non-nullable values.
 */
using System;
using System.Collections.Generic;
using Ixrora.Practices.Common.Light.Collections;

namespace Ixrora.Practices.Common.Light.TreeModel.ValueNodes
{
    [Serializable()]
    public class NullableValueNodeCollectionBase<T, VT> : PrimitiveValueNodeCollectionBase<T, VT?>
       where T : NullableValueNode<VT>, new()
       where VT : struct
    {

        /// <summary>
        /// Returns a simple Value List
        /// </summary>
        /// <returns></returns>
        public CustomList<VT> ToNonNullableValueList()
        {
            CustomList<VT> _ret = null;

            if (HasValue)
            {
                _ret = new CustomList<VT>();
                foreach (T valueNode in Value.ChildNodes)
                {
                    // Unwraps each child's nullable value, so every child must hold a value or
                    // Nullable.Value throws InvalidOperationException.
                    _ret.Add(valueNode.Value.Value);
                }
            }

            return _ret;
        }


    }
}
