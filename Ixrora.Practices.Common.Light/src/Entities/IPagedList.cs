/*
 * Describes paging state: total size, current page, page size, and whether neighbouring pages
 * exist.
 */
namespace Ixrora.Practices.Common.Light.Entities
{
	/// <summary>
	/// Contract for a list that can be treated as a paged list of values
	/// </summary>
    public interface IPagedList
    {
		int? TotalCount { get; set; }
		
		int CurrentPage { get; set; }
		
		int PageSize { get; set; }
		
		bool IsPreviousPage { get; }
		
		bool IsNextPage { get; }
    }
}
