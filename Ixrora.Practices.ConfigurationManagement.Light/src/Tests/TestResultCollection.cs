/*
 * Loads and saves a list of test results as XML through one shared serializer. Before writing,
 * Serialize fills each result's RunTime from its start and end times, then writes indented XML
 * that has a stylesheet instruction ahead of the list.
 */
namespace Ixrora.Practices.ConfigurationManagement.Light.Tests
{
	using System;
	using System.IO;
	using System.Collections.Generic;
	using System.Xml;
	using System.Xml.Serialization;
	using NAnt.Core;
	using NAnt.Core.Attributes;
	using NAnt.Core.Types;
	using Ixrora.Practices.ConfigurationManagement.Light.Common;

	/// <summary>
	/// A collection of test results
	/// </summary>
	[XmlRoot("TestResults")]
	public class TestResultCollection : List<TestResult>
	{
		/// <summary>
		/// Created once for the type, since building an XmlSerializer is costly, and every load and
		/// save reuses it.
		/// </summary>
		private static XmlSerializer _xmlSerializer = new XmlSerializer(typeof(TestResultCollection));

		public static XmlSerializer XmlSerializer
		{
			get { return TestResultCollection._xmlSerializer; }
		}

		public static TestResultCollection Deserialize(string path)
		{
			if (string.IsNullOrEmpty(path)) throw new ArgumentNullException("path");

			TestResultCollection instance = null;

			using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				using (XmlReader xr = System.Xml.XmlReader.Create(fs))
				{
					instance = (TestResultCollection)TestResultCollection.XmlSerializer.Deserialize(xr);
				}
			}

			return instance;
		}

		public void Serialize(string path)
		{
			foreach (TestResult result in this)
			{
				if (result.StartTime.HasValue && result.EndTime.HasValue)
				{
					// Stored in milliseconds, so a run that starts at 10:00:00 and ends at
					// 10:00:02.5 gets 2500. A result missing either time keeps its previous
					// RunTime.
					result.RunTime = result.EndTime.Value.Subtract(result.StartTime.Value).TotalMilliseconds;
				}
			}

			XmlWriterSettings xws = new XmlWriterSettings();
			xws.Indent = true;
			xws.OmitXmlDeclaration = true;

			using (FileStream fs = new FileStream(path, FileMode.Create))
			{
				using (System.Xml.XmlWriter xw = XmlWriter.Create(fs, xws))
				{
					xw.WriteStartDocument();
					// Written raw so the processing instruction lands before the root element that
					// the serializer writes next.
					xw.WriteRaw("<?xml-stylesheet type='text/xsl' href='LastRunXmlToHtml.xslt'?>");
					TestResultCollection.XmlSerializer.Serialize(xw, this);
				}
			}
		}
	}
}
