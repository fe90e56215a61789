/*
 * Stores a list of primitive values as child nodes under one NodeBase held in Value, and converts
 * between that tree and plain lists, string arrays and comma-separated text. Each element is a T
 * node, so each item is parsed by T's own SetValue. The setters reuse the existing parent node by
 * clearing its children, or create one when Value is null. Null or empty input generally sets
 * Value to null instead of leaving an empty parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixrora.Practices.Common.Light.Collections;

namespace Ixrora.Practices.Common.Light.TreeModel.ValueNodes
{
    [Serializable()]
    public class PrimitiveValueNodeCollectionBase<T, VT> : ValueNodeCollectionBase<T, VT>
        where T : ValueNodeBase<VT>, new()
    {

        /// <summary>
        /// Returns a simple Value List
        /// </summary>
        /// <returns></returns>
        public CustomList<VT> ToValueList()
        {
            CustomList<VT> _ret = null;

            // With no value the result is null, not an empty list, so callers must check for null.
            if (HasValue)
            {
                _ret = new CustomList<VT>();
                foreach (T valueNode in Value.ChildNodes)
                {
                    _ret.Add(valueNode.Value);
                }
            }

            return _ret;
        }

        /// <summary>
        /// Sets the Value with a list of valuenodes
        /// </summary>
        /// <param name="valueList"></param>
        public void SetValue(IEnumerable<VT> valueList)
        {
            // A null list clears Value, while an empty list leaves an empty parent node.
            if (valueList != null)
            {
                if (Value == null) Value = new NodeBase<T>(); else Value.ClearChildNodes();
                T valueNode;
                foreach (VT value in valueList)
                {
                    valueNode = new T();
                    valueNode.Value = value;
                    Value.AddChildNode(valueNode);
                }
            }
            else
                Value = null;
        }

        /// <summary>
        /// Sets the value with a String collection of ',' separated nodevalues
        /// </summary>
        /// <param name="strValueList"></param>
        public virtual void SetValue(string[] strValueList)
        {
            // Unlike the overload that takes a list, an empty array also sets Value to null.
            if (strValueList != null && strValueList.Length > 0)
            {
                if (Value == null) Value = new NodeBase<T>(); else Value.ClearChildNodes();
                foreach (string strValue in strValueList)
                {
                    T valueNode = new T();
                    valueNode.SetValue(strValue);
                    Value.AddChildNode(valueNode);
                }
            }
            else
                Value = null;
        }
    

        protected override void SetValueFromStringInternal(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                if (Value == null) Value = new NodeBase<T>(); else Value.ClearChildNodes();

                // Each piece is parsed by its own node, so "1,2,3" becomes three child nodes;
                // pieces are not trimmed here.
                string[] strValueList= value.Split(new char[] { ',' });
                foreach (string strValue in strValueList)
                {
                    T valueNode = new T();
                    valueNode.SetValue(strValue);
                    Value.AddChildNode(valueNode);
                }
            }
            else
                Value = null;
        }

        /// <summary>
        /// Applies a set of toggles without clearing the existing children. Each entry must hold a
        /// flag and a value split by '|', such as "true|5".
        /// </summary>
        public virtual void SetValueFromSelectionList(string[] strValueList)
        {
            if (strValueList != null && strValueList.Length > 0)
            {
                foreach (string strValue in strValueList)
                {
                    string[] val = strValue.Split(new char[] { '|' });

                    bool exists = false;
                    T valueNode = new T();
                    valueNode.SetValue(val[1]);
                    // Matching is by the node's Value through Equals, so a parsed value equal to
                    // an existing child counts as present.
                    exists = HasValue ? Value.HasChildNode(Value.FirstOrDefault(obj => obj.Value.Equals(valueNode.Value))) : false;

                    // Only a change acts: "false" removes a value that is present and "true" adds
                    // one that is missing. With children {7}, the entries "true|5" and "false|7"
                    // leave {5}. Any other flag text does nothing.
                    if (exists)
                    {
                        if (val[0] == "false")
                        {
                            Value.RemoveChildNode(Value.FirstOrDefault(obj => obj.Value.Equals(valueNode.Value)));
                        }
                    }
                    else
                    {
                        if (val[0] == "true")
                        {
                            // A collection that never had a value gets its container here.
                            if (Value == null) Value = new NodeBase<T>();
                            Value.AddChildNode(valueNode);
                        }
                    }

                }
            }
        }

        public virtual void AddChildValueNode(string[] strValueList)
        {
            if (strValueList != null && strValueList.Length > 0)
            {
                // The values are appended after the existing children.
                if (Value == null) Value = new NodeBase<T>();
                foreach (string strValue in strValueList)
                {
                    T valueNode = new T();
                    valueNode.SetValue(strValue);
                    Value.AddChildNode(valueNode);
                }
            }
            else
                Value = null;

        }

        public virtual void RemoveChildValueNode(string[] strValueList)
        {
            if (strValueList != null && strValueList.Length > 0)
            {
                if (Value == null) Value = new NodeBase<T>();
                foreach (string strValue in strValueList)
                {
                    T valueNode = new T();
                    valueNode.SetValue(strValue);
                    // Removes the child holding an equal value, if there is one.
                    Value.RemoveChildNode(Value.FirstOrDefault(obj => obj.Value.Equals(valueNode.Value)));
                }
            }
            else
                Value = null;
        }
    }
}
