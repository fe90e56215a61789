/*
 * Supplies a node's label, name and tip through delegates, so each value is computed afresh on
 * every read rather than stored.
 */
using System;

namespace Ixrora.Practices.Common.Light.TreeModel
{
    public class DynamicNodeIdentifier: INodeIdentifier
    {
        #region INodeIdentifier Members

        private bool _IsHidden;

        public bool IsHidden
        {
            get { return _IsHidden; }
            set { _IsHidden = value; }
        }




        private Func<string> _LabelMethod;

        public Func<string> LabelMethod
        {
            get { return _LabelMethod; }
            set { _LabelMethod = value; }
        }


        /// <summary>
        /// Implemented explicitly, so Label, Name and Tip are reachable only through
        /// INodeIdentifier. A null delegate yields null instead of throwing.
        /// </summary>
        string INodeIdentifier.Label
        {
            get { return (LabelMethod != null) ? LabelMethod() : null; }
        }


        private Func<string> _NameMethod;

        public Func<string> NameMethod
        {
            get { return _NameMethod; }
            set { _NameMethod = value; }
        }


        string INodeIdentifier.Name
        {
            get { return (NameMethod != null) ? NameMethod() : null; }
        }


        /// <summary>
        /// A plain settable reference; this type neither sets nor checks it itself.
        /// </summary>
        private INode _Owner;

        public INode Owner
        {
            get { return _Owner; }
            set { _Owner = value; }
        }



        private Func<string> _TipMethod;

        public Func<string> TipMethod
        {
            get { return _TipMethod; }
            set { _TipMethod = value; }
        }


        string INodeIdentifier.Tip
        {
            get { return (TipMethod != null) ? TipMethod() : null; }
        }

        #endregion

      
        public override string ToString()
        {
            // Delegates formatting to the ToStringValue extension.
            return this.ToStringValue();
        }
    }
}
