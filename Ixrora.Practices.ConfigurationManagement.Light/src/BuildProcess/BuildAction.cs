/*
 * Holds one build step's name and two flags, optional and destructive, as plain read/write
 * properties with no checks on what is set.
 */
using System.Xml.Serialization;

namespace Ixrora.Practices.ConfigurationManagement.Light.BuildProcess
{
    public class BuildAction
    {
        string name;
        /// <summary>
        /// Both flags start false, so a new action counts as required and non-destructive until
        /// set.
        /// </summary>
        bool isOptional;
        bool isDestructive;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public bool IsOptional
        {
            get { return isOptional; }
            set { isOptional = value; }
        }

        public bool IsDestructive
        {
            get { return isDestructive; }
            set { isDestructive = value; }
        }
    }
}
