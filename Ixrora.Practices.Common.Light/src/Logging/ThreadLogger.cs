/*
 * Writes log messages to a file or a stream the caller supplies, either as lines of text or as XML
 * Message elements inside one Log element, and drops messages below the configured severity. Every
 * constructor runs the private one, which by default puts the instance in a per-thread slot that
 * Current and HasLogger read, so a thread can hold only one logger until Dispose clears the slot.
 * All Write* overloads end in WriteMessage, which filters, formats and writes the message. In XML
 * mode a message can be left open (closeElement false) and must later be closed with
 * CloseLastOpenedElement.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Xml;

namespace Ixrora.Practices.Common.Light.Logging
{
	/// <summary>
	///  Provides a ThreadStatic logger that supports producing XML
	/// </summary>
	public class ThreadLogger : IDisposable
	{
		#region static

		/// <summary>
		/// Only the private constructor reads this, so it must be set before a logger is created;
		/// when false the logger is not registered and Current does not return it.
		/// </summary>
		public static bool UseThreadStatic { get; set; } = true;

		/// <summary>
		///  true if there is a ThreadLogger on the current thread
		/// </summary>
		public static bool HasLogger => _current != null;

		/// <summary>
		/// Encoded with the same Encoding.Default used for the message text, so each text line
		/// stays in one encoding.
		/// </summary>
		private static readonly byte[] NEW_LINE_BYTES = Encoding.Default.GetBytes(Environment.NewLine);

#pragma warning disable S2223 // Non-constant static fields should not be visible
		[ThreadStatic]
		private static ThreadLogger _current;
#pragma warning restore S2223 // Non-constant static fields should not be visible

		#endregion

		#region constructor
		/// <summary>
		/// Sequential id written on each XML Message, starting at 0; text output does not use it.
		/// </summary>
		private int _messageId = 0;
		private XmlWriter _xmlWriter;
		/// <summary>
		/// Set once the Log root element has been written, so Dispose knows whether it must close
		/// it.
		/// </summary>
		private bool _openedXml;

		private ThreadLogger()
		{
			if(UseThreadStatic)
			{
				// A second logger on the same thread throws here; the first must be disposed, or
				// Current set to null, before another is created.
				if (_current != null)
				{
					throw new InvalidOperationException("There is already a ThreadLogger on the current thread!");
				}

				_current = this;
			}
		}

		public ThreadLogger(string filePath) : this(filePath, LogLevel.Info)
		{
		}

		public ThreadLogger(string filePath, LogLevel level) : this(filePath, FileMode.Append, level)
		{
		}

		public ThreadLogger(string filePath, FileMode fileMode, LogLevel level) : this(filePath, fileMode, level, LogFormat.Text)
		{
		}

		public ThreadLogger(string filePath, FileMode fileMode, LogLevel level, LogFormat format) : this()
		{
			try
			{
				if (filePath == null)
				{
					throw new ArgumentNullException("filePath");
				}

				filePath = Path.GetFullPath(filePath);

				OutputStream = new FileStream(filePath, fileMode);
			}
			catch
			{
				// Frees the per-thread slot taken above, since no logger came of it.
				Dispose();
				throw;
			}

			if (format == LogFormat.Xml)
			{
				var settings = new XmlWriterSettings
				{
					Indent = true,
					CloseOutput = false,
					OmitXmlDeclaration = true,
					Encoding = Encoding.UTF8
				};
				// CloseOutput is false, so closing the XmlWriter leaves the file stream open;
				// Dispose closes the stream itself afterwards.
				_xmlWriter = XmlWriter.Create(OutputStream, settings);
			}

			LogLevel = level;
			Format = format;
		}

		/// <summary>
		/// LogLevel and Format keep their default values here, and no XmlWriter is created.
		/// </summary>
		public ThreadLogger(Stream stream) : this()
		{
			if(stream == null)
			{
				throw new ArgumentNullException("stream");
			}

			OutputStream = stream;
		}
		#endregion

		#region implement idisposable
		public void Dispose()
		{
			Dispose(true);
		}

		protected void Dispose(bool isDisposing)
		{
			if (isDisposing)
			{
				// The XmlWriter is closed before the stream so that its buffered output is flushed
				// while the stream can still accept it.
				if (Format == LogFormat.Xml)
				{
					if (_xmlWriter != null)
					{
						if (_openedXml)
						{
							_xmlWriter.WriteEndElement();
						}
						_xmlWriter.Close();
					}
				}

				if (OutputStream != null)
				{
					OutputStream.Close();
				}

				// Frees the per-thread slot, when this logger holds it, so that a new logger can be
				// created on this thread.
				if (_current == this)
					_current = null;
			}
		}
		#endregion

		#region Write Methods
		public void WriteInfo(string msg)
		{
			// The cast makes args null rather than an array holding one null, so WriteMessage
			// skips string.Format.
			WriteInfo(msg, (object[]) null);
		}

		public void WriteInfo(string msg, params object[] args)
		{
			WriteInfo(true, msg, args);
		}
		
		/// <summary>
		/// With closeElement false in XML mode, the Message element stays open for more content
		/// until CloseLastOpenedElement is called; in text mode the flag has no effect.
		/// </summary>
		public void WriteInfo(bool closeElement, string msg, params object[] args)
		{
			WriteMessage(closeElement, LogLevel.Info, msg, args);
		}

		public void WriteDebug(string msg)
		{
			WriteDebug(msg, (object[]) null);
		}

		public void WriteDebug(string msg, params object[] args)
		{
			WriteDebug(true, msg, args);
		}

		public void WriteDebug(bool closeElement, string msg, params object[] args)
		{
			WriteMessage(closeElement, LogLevel.Debug, msg, args);
		}

		public void WriteWarning(string msg)
		{
			WriteWarning(msg, (object[])null);
		}

		public void WriteWarning(string msg, params object[] args)
		{
			WriteWarning(true, msg, args);
		}
		
		public void WriteWarning(bool closeElement, string msg, params object[] args)
		{
			WriteMessage(closeElement, LogLevel.Warning, msg, args);
		}

		public void WriteError(string msg)
		{
			WriteError(msg, (object[])null);
		}

		public void WriteError(string msg, params object[] args)
		{
			WriteError(true, msg, args);
		}
		
		public void WriteError(bool closeElement, string msg, params object[] args)
		{
			WriteMessage(closeElement, LogLevel.Error, msg, args);
		}
		#endregion

		#region private and internal methods
		private void WriteMessage(bool closeElement, LogLevel level, string message, params object[] args)
		{
			// Errors always pass; for other levels the logger's LogLevel decides. Example:
			// LogLevel Warning drops WriteInfo and WriteDebug, LogLevel Info drops only
			// WriteDebug, and LogLevel Debug writes everything.
			bool shouldWrite = (level == LogLevel.Error);

			if(!shouldWrite)
			{
				switch(LogLevel)
				{
					case LogLevel.Info:
						shouldWrite = (level == LogLevel.Info) || (level == LogLevel.Warning);
						break;

					case LogLevel.Warning:
						shouldWrite = (level == LogLevel.Warning);
						break;

					case LogLevel.Error:
						shouldWrite = (level == LogLevel.Error);
						break;

					case LogLevel.Debug:
						shouldWrite = true;
						break;
				}
			}

			if (shouldWrite)
				try
				{
					// Formatting only when args are given lets messages that contain literal
					// braces pass through without string.Format rejecting them.
					if ((args != null) && (args.Length > 0))
					{
						message = string.Format(message, args);
					}

					switch(Format)
					{
						case LogFormat.Text:
							byte[] msgBytes = Encoding.Default.GetBytes(message);
							OutputStream.Write(msgBytes, 0, msgBytes.Length);
							OutputStream.Write(NEW_LINE_BYTES, 0, NEW_LINE_BYTES.Length);
							break;

						case LogFormat.Xml:
							if (!_openedXml)
							{
								// The Log root is opened lazily, on the first message that passes
								// the filter.
								_xmlWriter.WriteStartElement("Log");
								_openedXml = true;
							}

							_xmlWriter.WriteStartElement("Message");
							_xmlWriter.WriteAttributeString("id", _messageId.ToString());
							_xmlWriter.WriteAttributeString("category", level.ToString());
							// Time of day with tenths of a second, for example 14:03:07.4; no date
							// is recorded.
							_xmlWriter.WriteAttributeString("time", DateTime.Now.ToString("HH:mm:ss.f"));
							_xmlWriter.WriteStartElement("Text");
							_xmlWriter.WriteValue(message);
							_xmlWriter.WriteEndElement(); //Text
							_messageId++;

							if (closeElement)
							{
								_xmlWriter.WriteEndElement(); // Message
							}
							break;
					}
				}
				catch (Exception ex)
				{
					// A failure is reported to the console, naming the file when the output is a
					// FileStream; the code then tries to close the writer, if there is one, and the
					// stream before rethrowing.
					Console.WriteLine("#### ERROR WHILE WRITING TO LOG{0}####", (OutputStream is FileStream) ? ((FileStream)OutputStream).Name : string.Empty);
					Console.WriteLine(ex.GetAllMessagesAndStackTrace());

					try
					{
						// try to close whatever
						XmlWriter?.Close();
						OutputStream.Close();
					}
					catch (Exception ex2)
					{
						Console.WriteLine("#### ERROR WHILE CLOSING WRITER/STREAM ####");
						Console.WriteLine(ex2.GetAllMessagesAndStackTrace());
						throw;
					}
					throw;
				}
		}
		#endregion

		public static ThreadLogger Current
		{
			get
			{
				if (_current == null)
				{
					throw new System.InvalidOperationException("There is no ThreadLogger on the current thread!");
				}

				return _current;
			}

			set => _current = value;
		}

		public Stream OutputStream { get; set; }

		public LogLevel LogLevel { get; set; }

		public LogFormat Format { get; set; }

		public XmlWriter XmlWriter => _xmlWriter;

		/// <summary>
		/// Closes the innermost open XML element, normally a Message that was written with
		/// closeElement false.
		/// </summary>
		public void CloseLastOpenedElement()
		{
			_xmlWriter.WriteEndElement();
		}
	}
}
