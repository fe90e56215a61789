/*
 * NAnt task projectFileParser that reads the XML project file named by the project attribute and
 * fails the build when that file does not exist. It scans the file with a forward-only XmlReader
 * that skips whitespace, and collects the Include attribute of Compile elements that directly
 * follow an ItemType element, then sets the property named by the property attribute to those names, separated by ';'.
 */
using System.IO;
using System.Text;
using System.Xml;

using NAnt.Core;
using NAnt.Core.Attributes;


namespace Fenlalio.Practices.ConfigurationManagement.BuildTasks
{
    [TaskName("projectFileParser")]
    public class ProjectFileParser : Task
    {
        private string projectFilePath;

        [TaskAttribute("project", Required = true)]
        public string ProjectFilePath
        {
            get { return projectFilePath; }
            set { projectFilePath = value; }
        }


        private string fileListProperty;

        [TaskAttribute("property", Required = true)]
        public string FileListProperty
        {
            get { return fileListProperty; }
            set { fileListProperty = value; }
        }


        protected override void ExecuteTask()
        {
            // A missing project file is reported as a BuildException naming the path, which fails
            // the NAnt target.
            if (File.Exists(this.ProjectFilePath))
            {
                StringBuilder filesList = new StringBuilder();

                using (XmlReader reader = XmlReader.Create(this.ProjectFilePath, new XmlReaderSettings { IgnoreWhitespace = true }))
                {
					while(reader.Read())
					{
						if(reader.NodeType == XmlNodeType.Element && reader.Name == "ItemType")
						{
							// Each Read advances one node, and whitespace is skipped, so the loop
							// continues while the next node is a Compile element; any other node
							// ends it.
							while(reader.Read() && reader.NodeType == XmlNodeType.Element && reader.Name == "Compile")
							{
								if (filesList.Length > 0)
									filesList.Append(';');
								filesList.Append(reader.GetAttribute("Include"));
							}
						}
					}
                }

                // The names, separated by ';', go to the property named by the property attribute.
                this.Properties[this.FileListProperty] = filesList.ToString();
            }
            else
                throw new BuildException(string.Format("The project \"{0}\" was not found!", this.ProjectFilePath));
        }
    }
}
