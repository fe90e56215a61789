/*
 * Stand-in for NAnt, which no registry serves: the attributes that mark task names, task
 * attributes and nested build elements. They only carry their values.
 */
namespace NAnt.Core.Attributes
{
	using System;

	public class TaskNameAttribute : Attribute
	{
		public TaskNameAttribute(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
	}

	public class ElementNameAttribute : Attribute
	{
		public ElementNameAttribute(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
	}

	public class TaskAttributeAttribute : Attribute
	{
		public TaskAttributeAttribute(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }

		public bool Required { get; set; }
	}

	public class BuildElementAttribute : Attribute
	{
		public BuildElementAttribute(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }

		public bool Required { get; set; }
	}

	public class BuildElementArrayAttribute : Attribute
	{
		public BuildElementArrayAttribute(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
	}

	public class StringValidatorAttribute : Attribute
	{
		public bool AllowEmpty { get; set; }
	}
}
