/*
 * Wraps a value with a has-value flag; the generic form hides the object Value with a typed one.
 */
namespace Ixrora.Practices.Common.Light.Expressions
{
  public interface IValueWrapper<T> : IValueWrapper
  {
	  new T Value { get; set; }
  }

  public interface IValueWrapper
  {	
	  bool HasValue { get; }
	  object Value { get; set; }
  }
}
