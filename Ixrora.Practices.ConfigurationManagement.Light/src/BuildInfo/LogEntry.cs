/*
 * Maps one version-control log entry from XML into four string properties. The revision comes from
 * an attribute, and the author, date and message come from child elements.
 */
using System.Xml.Serialization;

namespace Ixrora.Practices.ConfigurationManagement.Light.BuildInfo
{
    /// <summary>
    /// The root name applies only when a logentry is the document's top element. Nested inside
    /// another type, the containing member's name is used instead.
    /// </summary>
    [XmlRoot("logentry")]
    public class LogEntry
    {
        string author;
        /// <summary>
        /// The revision is read from an attribute, so a child element with that name is not bound.
        /// </summary>
        string revision;
        /// <summary>
        /// The date is kept as raw text and never parsed, so any date format reads without error.
        /// </summary>
        string date;
        string message;

        /// <summary>
        /// Gets or sets the author.
        /// </summary>
        /// <value>The author.</value>
        [XmlElement("author")]
        public string Author
        {
            get { return author; }
            set { author = value; }
        }

        /// <summary>
        /// Gets or sets the revision.
        /// </summary>
        /// <value>The revision.</value>
        [XmlAttribute(AttributeName = "revision")]
        public string Revision
        {
            get { return revision; }
            set { revision = value; }
        }

        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        /// <value>The date.</value>
        [XmlElement("date")]
        public string Date
        {
            get { return date; }
            set { date = value; }
        }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        [XmlElement("msg")]
        public string Message
        {
            get { return message; }
            set { message = value; }
        }
    }
}
