/*
 * Stand-in for NAnt, which no registry serves: the project that a host hands to each task, and the
 * dictionary of its properties.
 */
namespace NAnt.Core
{
	using System.Collections.Generic;

	public class Project
	{
		private readonly PropertyDictionary _properties = new PropertyDictionary();

		public PropertyDictionary Properties
		{
			get { return _properties; }
		}
	}

	/// <summary>
	/// Named string properties; reading an absent name gives null, and setting one adds it.
	/// </summary>
	public class PropertyDictionary
	{
		private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

		public bool Contains(string name)
		{
			return _values.ContainsKey(name);
		}

		public void Add(string name, string value)
		{
			_values.Add(name, value);
		}

		public string this[string name]
		{
			get
			{
				string value;
				return _values.TryGetValue(name, out value) ? value : null;
			}
			set { _values[name] = value; }
		}
	}
}
