/*
 * Stand-in for NAnt, which no registry serves: the attributes that mark task names, task
 * attributes and nested build elements. They are plain markers; nothing here reads them.
 */
namespace NAnt.Core.Attributes
{
	using System;

	public class TaskNameAttribute : Attribute
	{
		public TaskNameAttribute(string name)
		{
		}
	}

	public class ElementNameAttribute : Attribute
	{
		public ElementNameAttribute(string name)
		{
		}
	}

	public class TaskAttributeAttribute : Attribute
	{
		public TaskAttributeAttribute(string name)
		{
		}

		public bool Required { get; set; }
	}

	public class BuildElementAttribute : Attribute
	{
		public BuildElementAttribute(string name)
		{
		}

		public bool Required { get; set; }
	}

	public class BuildElementArrayAttribute : Attribute
	{
		public BuildElementArrayAttribute(string name)
		{
		}
	}

	public class StringValidatorAttribute : Attribute
	{
		public bool AllowEmpty { get; set; }
	}
}
