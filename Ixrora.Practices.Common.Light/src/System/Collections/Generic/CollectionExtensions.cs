/*
 * Extension methods for collections and enumerables. They check for null or empty, add an item
 * only if it is absent, and flatten nested lists. They also find the neighbours of an item, join
 * items into delimited text, run an action per item, and wrap integer sequences as single-column
 * SQL Server records. The neighbour helpers find the reference item with IndexOf, so they use the
 * list's own equality and act on its first occurrence. The record builders are lazy iterators, so
 * nothing is read from the source until the result is enumerated.
 */
using System.Collections.Generic;
using System.Text;
using Ixrora.Practices.Common.Light.Text;
using System;
using System.Runtime.CompilerServices;
using System.Collections;
using Ixrora.Practices.Common.Light.Collections;


namespace System.Collections.Generic
{
    /// <summary>
    /// Useful extensions for list operations
    /// </summary>
    public static class CollectionExtensions
    {
        /// <summary>
        /// Whether the instance is null or have no elements
        /// </summary>
        /// <typeparam name="T">The type of items stored in the collection</typeparam>
        /// <param name="instance">this</param>
        /// <returns>Whether the instance is null or have no elements</returns>
        public static bool IsNullOrEmpty<T>(this ICollection<T> instance)
        {
            // A null collection counts as empty, so callers need no separate null check.
            if (instance != null)
                return instance.Count == 0;
            else
                return true;
        }

        /// <summary>
        /// Add the item if it doesn't exist yet
        /// </summary>
        /// <typeparam name="T">The type of items stored in the collection</typeparam>
        /// <param name="instance">this</param>
        /// <param name="item">The item to add</param>
        public static void AddIfNew<T>(this ICollection<T> instance, T item)
        {
            if (instance == null) throw new ArgumentNullException("instance");
            // Contains uses the collection's own equality, and an item already present is skipped
            // without raising an error.
            if (!instance.Contains(item))
            {
                instance.Add(item);
            }
        }


        /// <summary>
        /// This extension method converges all items in a list of list to another list
        /// </summary>
        /// <typeparam name="T">The type of items stored in the lists</typeparam>
        /// <typeparam name="ListT">The type of the instance list and items where items should be converged to</typeparam>
        /// <param name="listOfLists">this</param>
        /// <returns>Returns the list containing all items</returns>
        public static ListT Converge<T, ListT>(this IEnumerable<ListT> listOfLists) where ListT : IList<T>, new()
        {
            if (listOfLists == null) throw new ArgumentNullException("listOfLists");
            // The new() constraint lets the result be the caller's own list type. Items keep the
            // order of the outer sequence, then the order within each inner list.
            ListT complete = new ListT();
            // For example, [[1,2],[3]] gives [1,2,3]. A null inner list throws when the inner
            // foreach tries to enumerate it.
            foreach (ListT ls in listOfLists)
            {
                foreach (T item in ls)
                {
                    complete.Add(item);
                }
            }

            return complete;
        }

        /// <summary>
        /// This extension method converges all items in a list of list to another list
        /// </summary>
        /// <typeparam name="T">The type of items stored in the lists</typeparam>
        /// <param name="listOfLists">this</param>
        /// <returns>Returns the list containing all items</returns>
        public static IList<T> Converge<T>(this IEnumerable<IList<T>> listOfLists)
        {
            if (listOfLists == null) throw new ArgumentNullException("listOfLists");
            IList<T> complete = new List<T>();
            foreach (IList<T> ls in listOfLists)
            {
                foreach (T item in ls)
                {
                    complete.Add(item);
                }
            }

            return complete;
        }

        /// <summary>
        /// Gets the previous item of <paramref name="item"/>
        /// </summary>
        /// <typeparam name="T">The type of the items in the collection</typeparam>
        /// <param name="items">this</param>
        /// <param name="item">The reference item</param>
        /// <returns>The item which is previous to the reference <paramref name="item"/></returns>
        public static T PreviousItem<T>(this IList<T> items, T item)
        {
            T result = default(T);
            // IndexOf returns -1 when the item is absent and 0 for the first item, and both fall
            // through to default(T). A null or zero result can therefore mean "no previous item"
            // as well as a stored value.
            int iidx = items.IndexOf(item);
            if (iidx > 0)
            {
                result = items[iidx - 1];
            }
            return result;
        }

        /// <summary>
        /// Get all items which are previous to the reference <paramref name="item"/>
        /// </summary>
        /// <typeparam name="T">The type of the items in the collection</typeparam>
        /// <param name="items">this</param>
        /// <param name="item">The reference item</param>
        /// <returns>All items which are previous to the reference <paramref name="item"/></returns>
        public static IList<T> PreviousItems<T>(this IList<T> items, T item)
        {
            // For example, in [a,b,c] with c, iidx is 2 and the result is [a,b]. When the item is
            // absent, iidx is -1 and a List capacity of -1 throws ArgumentOutOfRangeException.
            int iidx = items.IndexOf(item);
            IList<T> itms = new List<T>(iidx);
            for (int i = 0; i < iidx; i++)
            {
                itms.Add(items[i]);
            }
            return itms;
        }

        /// <summary>
        /// Gets all items that are foward of a given <paramref name="item"/>
        /// </summary>
        /// <typeparam name="T">The type of the items in the collection</typeparam>
        /// <param name="items">this</param>
        /// <param name="item">The reference item</param>
        /// <returns>All items that are foward of a given <paramref name="item"/></returns>
        public static IList<T> Foward<T>(this IList<T> items, T item)
        {
            // For example, in [a,b,c] with a, iidx is 0 and the loop copies b and c. When the item
            // is absent, iidx is -1, so the loop starts at 0 and every item is returned.
            int iidx = items.IndexOf(item);
            IList<T> itms = new List<T>(items.Count - iidx);
            for (int i = iidx + 1, count = items.Count; i < count; i++)
            {
                itms.Add(items[i]);
            }
            return itms;
        }

        public static bool IsLastItem<T>(this IList<T> itens, T item)
        {
            if (item == null) throw new ArgumentNullException("item");
            // The first occurrence is compared with the last index, so a value that appears more
            // than once reports false. On an empty list both sides are -1, so the result is true.
            return (itens.IndexOf(item) == itens.Count - 1);
        }


        public static string ToDelimitedString<T>(this IList<T> list, string delimiter)
        {
            return ToDelimitedString<T>(list, null, delimiter);
        }

        /// <summary>
        /// Null items add an empty string. Other items use toString when it is given, otherwise
        /// their own ToString.
        /// </summary>
        public static string ToDelimitedString<T>(this IList<T> list, Func<T, string> toString, string delimiter)
        {
            if (list == null) throw new ArgumentNullException("list");
            var sb = new StringBuilder();
            for (int i = 0; i < list.Count; i++)
            {
                var item = list[i];
                string itemValue = string.Empty;
                if (item != null)
                    itemValue = toString == null ? item.ToString() : toString(item);
                // The flag tells AppendDelimiter whether this is the final item.
                sb.AppendDelimiter(itemValue, delimiter, i == list.Count - 1);
            }
            return sb.ToString();
        }

        public static void Each<T>(this IEnumerable<T> instance, Action<T> action)
        {
            foreach (var item in instance)
            {
                action(item);
            }
        }

        /// <summary>
        /// Executes an action for each item of the enumerable.
        /// The second parameter of the action represents the item's index.
        /// </summary>
        /// <param name="instance">this</param>
        public static void Each<T>(this IEnumerable<T> instance, Action<T, int> action)
        {
            // The index counts from zero in enumeration order.
            int i = 0;
            foreach (var item in instance)
            {
                action(item, i++);
            }
        }
        public static CustomList<string> ToStringList<T>(this IList<T> list)
        {
            CustomList<string> ret = new CustomList<string>(list.Count);
            foreach (T item in list)
            {
                // Calling ToString on a null reference item throws NullReferenceException.
                ret.Add(item.ToString());
            }
            return ret;
        }

        public static IEnumerable<Microsoft.SqlServer.Server.SqlDataRecord> ToIntTable(this IEnumerable<int> ids)
        {
            // One record instance is created and reused: each step overwrites column 0 and yields
            // the same object. A consumer must read each row before advancing and cannot keep
            // earlier rows.
            var record = new Microsoft.SqlServer.Server.SqlDataRecord(
                new Microsoft.SqlServer.Server.SqlMetaData("Id", System.Data.SqlDbType.Int)
            );

          
            foreach (int id in ids)
            {
                record.SetInt32(0, id);

                yield return record;
            }
        }
        
        public static IEnumerable<Microsoft.SqlServer.Server.SqlDataRecord> ToSqlDataRecord(this IEnumerable<long> ids)
        {
            // Same reuse pattern as ToIntTable, but with a BigInt column named Id.
            var record = new Microsoft.SqlServer.Server.SqlDataRecord(
                new Microsoft.SqlServer.Server.SqlMetaData("Id", System.Data.SqlDbType.BigInt)
            );

          
            foreach (long id in ids)
            {
                record.SetInt64(0, id);

                yield return record;
            }
        }

    }
}
