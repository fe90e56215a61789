/*
 * Implements the xmlForEach task: it loads an XML file, selects nodes with an XPath query and, for
 * each node, sets project properties and then runs the nested do container. Bindings come from
 * xmlpropertybinding/get children of the task's own XML. Each has an xpath relative to the current
 * node, a target property and an optional failonempty flag.
 */
namespace Ixrora.Practices.ConfigurationManagement.Light.BuildTasks
{
	using NAnt.Core;
	using NAnt.Core.Attributes;
	using System.Xml;

	[TaskName("xmlForEach")]
	public class XmlForEach : TaskContainer
	{
		private string _xmlFile;
		private string _xPath;
		private XmlNodeList _results;
		private TaskContainer _doStuff;

		protected override void ExecuteTask()
		{
			XmlDocument xdoc = new XmlDocument();
			xdoc.Load(_xmlFile);
			XmlNodeList nodes = xdoc.SelectNodes(_xPath);

			string failOnEmpty;

			foreach (XmlNode node in nodes)
			{
				foreach (XmlNode boundProperty in this.XmlNode.SelectNodes("xmlpropertybinding/get"))
				{
					failOnEmpty = "";
					if (boundProperty.Attributes["failonempty"] != null)
					{
						failOnEmpty = boundProperty.Attributes["failonempty"].Value;
					}

					// Only the exact text true turns the check on. Without it, a binding with no
					// match leaves the property holding its earlier value, possibly one set for
					// the previous node.
					if (failOnEmpty == "true" && node.SelectSingleNode(boundProperty.Attributes["xpath"].Value) == null)
					{
						throw new BuildException("XPath " + boundProperty.Attributes["xpath"].Value + " returned no results");
					}

					if (node.SelectSingleNode(boundProperty.Attributes["xpath"].Value) != null)
					{
						Properties[boundProperty.Attributes["property"].Value] = node.SelectSingleNode(boundProperty.Attributes["xpath"].Value).Value;
					}
				}
				
				this._doStuff.Execute();
			}
		}

		[BuildElement("do")]
		public TaskContainer StuffToDo
		{
			get
			{
				return _doStuff;
			}
			set
			{
				_doStuff = value;
			}
		}

		[TaskAttribute("file", Required = true)]
		public string XmlFileName
		{
			get
			{
				return _xmlFile;
			}
			set
			{
				_xmlFile = value;
			}
		}

		[TaskAttribute("xpath", Required = true)]
		public string XPathQuery
		{
			get
			{
				return _xPath;
			}
			set
			{
				_xPath = value;
			}
		}
	}
}
