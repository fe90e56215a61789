/*
 * A dictionary that maps comparable keys to CustomList groups of T. It also carries a
 * HasMoreEntities flag, which the caller sets and reads; the class itself does not update it.
 */
using System;
using System.Collections.Generic;


namespace Ixrora.Practices.Common.Light.Collections
{
    /// <summary>
    /// Simple dictionary that stores filter info
    /// </summary>
    [Serializable]
    public class InMemoryFilterInfoDictionary<T> : Dictionary<IComparable, CustomList<T>>
    {
        private bool _hasMoreEntities;

        public bool HasMoreEntities
        {
            get { return _hasMoreEntities; }
            set { _hasMoreEntities = value; }
        }
    }
}
