/*
 * Declares event handler delegates, a list contract that adds a version number, and the plain
 * list that fulfils it.
 */
namespace Ixrora.Practices.Common.Light.Collections
{
	using System;
	using System.Collections;
	using System.Collections.Generic;

    public delegate void CustomListEventHandler<T>(CustomListEventArgs<T> args);

    public delegate void CustomListReplaceItemEventHandler<T>(CustomListReplaceItemEventArgs<T> args);

    /// <summary>
    /// Specialized implementation of List with some extra functionalities
    /// </summary>
    /// <typeparam name="T">Type of the element on the list</typeparam>
    public interface ICustomList<T> : IList<T>, ICollection<T>, IEnumerable<T>, IEnumerable
    {
        /// <summary>
        /// Callers can set Version freely; the interface does not tie it to changes in the list.
        /// </summary>
        int Version { get; set; }
    }

    /// <summary>
    /// List of T with a version number that callers set freely
    /// </summary>
    /// <typeparam name="T">Type of the element on the list</typeparam>
    [Serializable]
    public class CustomList<T> : List<T>, ICustomList<T>
    {
        public CustomList() : base() { }

        public CustomList(int capacity) : base(capacity) { }

        public CustomList(IEnumerable<T> collection) : base(collection) { }

        public int Version { get; set; }
    }
}
