/*
 * Holds one page of results together with its paging state: a zero-based current page, the page
 * size and an optional total count over all pages. The queryable and list constructors count the
 * whole source first and then take only the requested slice. The extension methods in Pagination wrap
 * these constructors and use a default page size of 10. The add and remove methods keep TotalCount
 * in step with local changes whenever it is known. A dictionary type keys such lists by comparable
 * values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixrora.Practices.Common.Light.Collections;
namespace Ixrora.Practices.Common.Light.Entities
{
    [Serializable]
    public class PagedList<T> : CustomList<T>, IPagedList
    {
        /// <summary>
        /// Null means the total is unknown, which makes IsNextPage false.
        /// </summary>
        private int? _TotalCount;
        private bool _HasMoreEntities;
        private int _CurrentPage;
        private int _PageSize;

       
        /// <summary>
        ///  Creates a class with page infos with infinity pagesizes
        /// </summary>
        public PagedList()
        {
            // Page 0 with an unbounded size treats the whole list as one page, and TotalCount
            // stays null.
            CurrentPage = 0;
            PageSize = int.MaxValue;
        }

        /// <summary>
        /// Copies the items without setting any paging state, so CurrentPage and PageSize stay 0
        /// and TotalCount stays null.
        /// </summary>
        public PagedList(IEnumerable<T> items)
            : base(items)
        {
        }

        public PagedList(IQueryable<T> source, int currentPage, int pageSize)
        {
            // Counting runs before paging, so TotalCount covers all matching items, not just the
            // page.
            this.TotalCount = source.Count();
            this.PageSize = pageSize;
            this.CurrentPage = currentPage;
            // Pages are zero-based: page 2 of size 10 skips 20 items and takes items 21 to 30.
            base.AddRange(source.Skip(currentPage * pageSize).Take(pageSize).ToList());
        }

        public PagedList(List<T> source, int currentPage, int pageSize)
        {
            this.TotalCount = source.Count();
            this.PageSize = pageSize;
            this.CurrentPage = currentPage;
            base.AddRange(source.Skip(currentPage * pageSize).Take(pageSize));
        }

        #region IPagedList Members

        /// <summary>
        /// Gets or sets the total number of items.
        /// </summary>
        /// <value>The total number of items.</value>
        public int? TotalCount
        {
            get { return _TotalCount; }
            set { _TotalCount = value; }
        }

        /// <summary>
        /// Used for InMemory Paging only!!!
        /// Indicates that there are more entities in the inmemory working database as paged list is.
        /// It means that there if you perform the same query in the data store again, you will get more entities
        /// than in your paged list.
        /// </summary>
        public bool HasMoreEntities
        {
            get { return _HasMoreEntities; }
            set { _HasMoreEntities = value; }
        }

        /// <summary>
        /// Gets or sets the current page.
        /// </summary>
        /// <value>The current page.</value>
        public int CurrentPage
        {
            get { return _CurrentPage; }
            set { _CurrentPage = value; }
        }

        /// <summary>
        /// Gets or sets the size of the page.
        /// </summary>
        /// <value>The size of the page.</value>
        public int PageSize
        {
            get { return _PageSize; }
            set { _PageSize = value; }
        }

        #endregion

        public bool IsPreviousPage
        {
            get
            {
                return (CurrentPage > 0);
            }
        }

        public bool IsNextPage
        {
            // For page 2, size 10 and 35 items, (2+1)*10 = 30 is below 35, so there is a next
            // page; with exactly 30 items there is not.
            get { return ((CurrentPage + 1) * PageSize) < (TotalCount.GetValueOrDefault()) && TotalCount != null; }
        }

        public void SetCurrentPage(int page)
        {
            this.CurrentPage = page;
        }


        #region ICollection<T> Members
        /// <summary>
        /// Adds an object to the end of the collection and increases the totalcount value.
        /// </summary>
        /// <param name="item"></param>
        public void Add(T item)
        {
            base.Add(item);
            // An unknown total stays unknown rather than starting to count from one.
            if (TotalCount.HasValue)
                TotalCount = TotalCount + 1;
        }

        /// <summary>
        /// Adds a objects to the end of the collection and increases the totalcount value.
        /// </summary>
        /// <param name="collection"></param>
        public void AddRange(IEnumerable<T> collection)
        {
            int countBefore = this.Count;
            base.AddRange(collection);
            // The added items are counted by the growth of the list, so the collection is
            // enumerated only once.
            if (TotalCount != null && collection != null)
                TotalCount = TotalCount + (this.Count - countBefore);
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the collection and decreases the totalcount value if it has one.
        /// </summary>
        /// <param name="item"></param>
        public void Remove(T item)
        {
            // The total drops only when an item was actually found and removed.
            if (base.Remove(item))
            {
                if (this.TotalCount.HasValue)
                    this.TotalCount -= 1;
            }
        }

        /// <summary>
        /// Removes the element at the specified index of the collection and decreases the totalcount value if it has one.
        /// </summary>
        /// <param name="index"></param>
        public void RemoveAt(int index)
        {
            base.RemoveAt(index);
            if (TotalCount.HasValue)
                TotalCount = TotalCount - 1;
        }

        public void RemoveAll(Predicate<T> match)
        {
            base.RemoveAll(match);
            // The number of removed items is not tracked here, so a known total is reset to
            // unknown rather than adjusted.
            if (TotalCount.HasValue)
                TotalCount = null;
        }
        #endregion
    }


    public static class Pagination
    {
        /// <summary>
        /// Builds a page from a query; the queryable constructor does the counting and slicing.
        /// </summary>
        public static PagedList<T> ToPagedList<T>(this IQueryable<T> source, int index, int pageSize)
        {
            return new PagedList<T>(source, index, pageSize);
        }

        /// <summary>
        /// Uses a page size of 10.
        /// </summary>
        public static PagedList<T> ToPagedList<T>(this IQueryable<T> source, int index)
        {
            return new PagedList<T>(source, index, 10);
        }

        public static PagedList<T> ToPagedList<T>(this List<T> source, int index, int pageSize)
        {
            return new PagedList<T>(source, index, pageSize);
        }

        public static PagedList<T> ToPagedList<T>(this List<T> source, int index)
        {
            return new PagedList<T>(source, index, 10);
        }
    }




    /// <summary>
    /// Implements a dictionary for the InMemory Database.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [Serializable]
    public class InMemoryFilterInfoDictionary<T> : Dictionary<IComparable, PagedList<T>>
    {       
        private bool _HasMoreEntities;

        /// <summary>
        /// Indicates that there are more entities in the inmemory working database as paged list is.
        /// It means that there if you perform the same query in the data store again, you will get more entities
        /// than in your paged list.
        /// </summary>
        public bool HasMoreEntities
        {
            get { return _HasMoreEntities; }
            set { _HasMoreEntities = value; }
        }
    }
}
