/*
 * Event data for list changes. One type carries an item and its index; the other carries a
 * replacement, with the replacing item, the replaced item and their shared position.
 */
using System;

namespace Ixrora.Practices.Common.Light.Collections
{
    /// <summary>
    /// customised EventArgs class
    /// </summary>
    public class CustomListEventArgs<T> : EventArgs
    {
        #region private Member

        private T _Item;
        private int _Index;

        #endregion

        #region public Properties

        public T Item
        {
            get { return _Item; }
            set { _Item = value; }
        }

        /// <summary>
        /// The setters are public, so whoever raises the event fills these fields; nothing here
        /// checks the index against any list.
        /// </summary>
        public int Index
        {
            get { return _Index; }
            set { _Index = value; }
        }

        #endregion
    }

    public class CustomListReplaceItemEventArgs<T> : EventArgs
    {
        #region private Member

        private T _ReplacingItem;
        private T _ReplacedItem;
        private int _Index;

        public T ReplacingItem
        {
            get { return _ReplacingItem; }
            set { _ReplacingItem = value; }
        }

        public T ReplacedItem
        {
            get { return _ReplacedItem; }
            set { _ReplacedItem = value; }
        }
        

        public int Index
        {
            get { return _Index; }
            set { _Index = value; }
        }

        #endregion
    }
}
