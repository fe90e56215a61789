/*
 * The per-thread logger: text to a stream, XML to a file, the level filter and one logger per
 * thread.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Ixrora.Practices.Common.Light.Logging;
using Xunit;

namespace Ixrora.Practices.Tests.CommonLight
{
    /// <summary>
    /// Checks ThreadLogger, which writes messages filtered by LogLevel, either as text lines to a
    /// stream or as XML Message elements to a file. Creating a logger registers it as the thread's
    /// Current logger and Dispose frees that slot, so a second logger on the same thread is refused
    /// until the first is disposed. A file that cannot be opened leaves the slot free, and a failed
    /// text write closes the stream.
    /// </summary>
    public class ThreadLoggerTests
    {
        [Fact]
        public void ThreadLogger_WritesFilteredTextLinesToAStream()
        {
            MemoryStream stream = new MemoryStream();
            using (ThreadLogger logger = new ThreadLogger(stream))
            {
                // With arguments the text is formatted into "info 1", while a message without
                // arguments keeps its braces as written; the default level lets Info and Warning
                // through but drops Debug.
                logger.WriteInfo("info {0}", 1);
                logger.WriteDebug("debug");
                logger.WriteWarning("braces {kept}");
                logger.LogLevel = LogLevel.Error;
                logger.WriteWarning("dropped");
                logger.WriteError("error");
            }

            string nl = Environment.NewLine;
            // MemoryStream.ToArray still works after the logger has closed the stream, which is
            // why the bytes are read outside the using block.
            Assert.Equal("info 1" + nl + "braces {kept}" + nl + "error" + nl, Encoding.Default.GetString(stream.ToArray()));
        }

        [Fact]
        public void ThreadLogger_WritesXmlMessagesToAFileAndClosesAnOpenElement()
        {
            // A fresh GUID in the name keeps test runs from sharing a file, and the finally block
            // deletes it.
            string path = Path.Combine(Path.GetTempPath(), "threadlogger" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                using (ThreadLogger logger = new ThreadLogger(path, FileMode.Create, LogLevel.Debug, LogFormat.Xml))
                {
                    logger.WriteDebug("first");
                    // Passing false leaves this Message element open, so the Detail element
                    // written straight to XmlWriter lands inside it; CloseLastOpenedElement must
                    // close it before the next message.
                    logger.WriteWarning(false, "open {0}", "step");
                    logger.XmlWriter.WriteElementString("Detail", "inside");
                    logger.CloseLastOpenedElement();
                    logger.WriteError("last");
                }

                XElement log = XElement.Load(path);
                Assert.Equal("Log", log.Name.LocalName);
                XElement[] messages = log.Elements("Message").ToArray();
                // Ids count from 0 in write order, and each message carries its level as the
                // category attribute and its text in a Text child.
                Assert.Equal(new[] { "0", "1", "2" }, messages.Select(m => (string)m.Attribute("id")));
                Assert.Equal(new[] { "Debug", "Warning", "Error" }, messages.Select(m => (string)m.Attribute("category")));
                Assert.Equal(new[] { "first", "open step", "last" }, messages.Select(m => (string)m.Element("Text")));
                Assert.Equal("inside", (string)messages[1].Element("Detail"));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ThreadLogger_AllowsOneLoggerPerThreadUntilItIsDisposed()
        {
            Assert.False(ThreadLogger.HasLogger);
            // With no logger registered, Current throws instead of returning null, so HasLogger is
            // the check to make first.
            Assert.Throws<InvalidOperationException>(() => ThreadLogger.Current);

            ThreadLogger first = new ThreadLogger(new MemoryStream());
            Assert.True(ThreadLogger.HasLogger);
            Assert.Same(first, ThreadLogger.Current);
            // A second logger on the same thread is refused while the first is alive.
            Assert.Throws<InvalidOperationException>(() => new ThreadLogger(new MemoryStream()));

            // Disposing the first logger is what frees the slot for the next.
            first.Dispose();
            Assert.False(ThreadLogger.HasLogger);
            using (ThreadLogger second = new ThreadLogger(new MemoryStream()))
            {
                Assert.Same(second, ThreadLogger.Current);
            }

            // A file that cannot be opened leaves the slot free.
            Assert.Throws<DirectoryNotFoundException>(() => new ThreadLogger(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "log.txt")));
            Assert.False(ThreadLogger.HasLogger);

            // A failed text write rethrows its own error and closes the stream.
            MemoryStream readOnly = new MemoryStream(new byte[0], false);
            using (ThreadLogger failing = new ThreadLogger(readOnly))
            {
                Assert.Throws<NotSupportedException>(() => failing.WriteError("lost"));
                Assert.False(readOnly.CanRead);
            }
        }
    }
}
