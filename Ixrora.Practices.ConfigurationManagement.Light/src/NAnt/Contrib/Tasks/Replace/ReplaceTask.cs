/*
 * Implements a NAnt task that replaces every occurrence of a token with a value in each file of a
 * file set. For each file it reads the whole content and notes the reader's encoding. It then
 * closes the reader and rewrites the file in that encoding with the replacement applied.
 */
using System;
using System.Text;
using System.Security.Permissions;
using System.IO;
using System.Xml;
using NAnt.Core;
using NAnt.Core.Attributes;
using NAnt.Core.Types;

namespace NAnt.Contrib.Tasks.Replace
{
    /// <example>
    ///   <para>
    ///   Use the 'replace' task to change Name to MyName in the file test.txt.
    ///   </para>
    ///   <para>
    ///   <code>
    ///        <replace token="Name" value="MyName">
    ///           <fileset basedir=".">
    ///             <include name="test.txt" />
    ///           </fileset>
    ///         </replace>
    ///  </code>
    ///   </para>
    /// </example>
    [TaskName("replace")]
    public class ReplaceTask : Task
    {
        protected override void InitializeTask(System.Xml.XmlNode taskNode)
        { }

        protected override void ExecuteTask()
        {
            foreach (string filename in ReplaceFileSet.FileNames)
            {
                // A file with no byte order mark is read, and written back, as UTF-8 without one.
                StreamReader sr = new StreamReader(filename, new UTF8Encoding(false));
                Encoding encoding;
                string new_content;
                try
                {
                    new_content = sr.ReadToEnd();
                    // Read after the content, so this is the encoding the reader found from the
                    // file's byte order mark rather than its initial one.
                    encoding = sr.CurrentEncoding;
                }
                finally
                {
                    sr.Close();
                }

                // The false argument overwrites instead of appending, and the reader was closed
                // above so the file can be reopened for writing here.
                StreamWriter sw = new StreamWriter(filename, false, encoding);
                try
                {
                    // String.Replace is ordinal and case-sensitive, so token Name with value
                    // MyName turns "Name, name" into "MyName, name".
                    sw.Write(encoding.GetString(encoding.GetBytes(new_content.Replace(Token,Value).ToCharArray())));
                }
                finally
                {
                    sw.Close();
                }
            }
        }

        private string _token;
        /// <summary>
        /// The validator rejects empty tokens, which String.Replace could not accept as a search
        /// string.
        /// </summary>
        [TaskAttribute("token", Required = true), StringValidator(AllowEmpty = false)]
        public string Token
        {
            get { return _token; }
            set { _token = value; }
        }

        /// <summary>
        /// Defaults to empty, so leaving out the value attribute deletes every occurrence of the
        /// token.
        /// </summary>
        private string _value = string.Empty;
        [TaskAttribute("value", Required = false)]
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        private NAnt.Core.Types.FileSet _ReplaceFileSet;
        [BuildElement("fileset", Required = true)]
        public FileSet ReplaceFileSet
        {
            get { return _ReplaceFileSet; }
            set { _ReplaceFileSet = value; }
        }
    }
}
