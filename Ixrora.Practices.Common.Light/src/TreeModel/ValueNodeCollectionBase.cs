/*
 * Uses a NodeBase container as a node's value, so a list of child value nodes can be required,
 * checked for changes and searched. An empty container counts as no value, and dirty checks look
 * at the container's children. The two-parameter form reads, finds or removes items by their typed
 * values.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using Ixrora.Practices.Common.Light.Collections;

namespace Ixrora.Practices.Common.Light.TreeModel
{
    [Serializable]
    public class ValueNodeCollectionBase<T> : ValueNodeBase<NodeBase<T>, NodeBase<T>> where T : INode
    {
        #region Properties

        /// <summary>
        /// Pergunta para verificar se o valor é diferente de nulo
        /// </summary>
        public override bool HasValue
        {
            // An existing but empty container has no value, so a required list fails validation
            // until it holds at least one child.
            get { return base.HasValue && Value.HasChildNodes; }
        }

        public override bool IsDirty
        {
            get
            {
                if (Value == null && OriginalValue == null)
                {
                    return false;
                }
                else if (Value == null && OriginalValue != null || Value != null && OriginalValue == null)
                {
                    return true;
                }
                else
                {
                    foreach (T childNode in Value.ChildNodes)
                    {
                        if (childNode.IsDirty)
                            return true;
                    }
                    return false;
                }
            }
        }
        #endregion
    }

    [Serializable]
    public class ValueNodeCollectionBase<T, MT> : ValueNodeCollectionBase<T>
        where T : ValueNodeBase<MT>
    {
        public CustomList<MT> ToValueList<ItemType>()
        {
            // Returns null, not an empty list, when there is no value. Each child's Value is cast
            // to MT.
            CustomList<MT> retList = null;

            if (HasValue)
            {
                retList = new CustomList<MT>();
                foreach (IValueNode vn in Value.ChildNodes)
                {
                    retList.Add((MT)vn.Value);
                }
            }

            return retList;
        }

        /// <summary>
        /// Verifica se a coleção contem o valor do atributo
        /// </summary>
        /// <param name="value">Valor do atributo da Coleção</param>
        /// <returns>True se encontrar o valor ou false se não encontrar o valor</returns>
        public bool Contains(MT value)
        {
            bool ret = false;
            // The HasValue guard keeps GetValueNode from enumerating a null container.
            if (HasValue)
                ret = GetValueNode(value) != null;
            return ret;
        }

        /// <summary>
        /// Remove o valor da Coleção
        /// </summary>
        /// <param name="value">Valor do ItemType</param>
        /// <returns>True para removido com sucesso ou false se não remover o item</returns>
        public bool Remove(MT value)
        {
            if (Contains(value))
            {
                // Removal goes through the container, which clears the child's ParentNode and
                // raises RemovedChildNode.
                return Value.RemoveChildNode(GetValueNode(value));
            }
            return false;
        }

        /// <summary>
        /// Retorna o Node de Item pelo valor
        /// </summary>
        /// <param name="value">Valor do ItemType</param>
        /// <returns>ItemType referente ao valor enviado como paremetro</returns>
        public virtual T GetValueNode(MT value)
        {
            // A child matches when its value equals the argument under object.Equals. With
            // repeated values, only the first match is found or removed.
            return this.Value.FirstOrDefault(inVal =>
            {
                return ReferenceEquals(inVal.Value, this.Value) || Equals(inVal.Value, value);
            });
        }
    }
}
