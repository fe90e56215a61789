/*
 * NAnt element describing one test result: the test's path, its run number, an optional results
 * file, its language and its state, plus three optional timestamps. The timestamps arrive as
 * strings through write-only attributes. Each setter logs the raw text and converts it to a
 * nullable DateTime, leaving null when the text is empty.
 */
using System;
using System.Globalization;

using NAnt.Core;
using NAnt.Core.Attributes;

using Ixrora.Practices.ConfigurationManagement.Light.Tests;


namespace Ixrora.Practices.ConfigurationManagement.Light.BuildTasks
{
	public class TestResultElement : Element
	{
		private string path;

		[TaskAttribute("path", Required = true)]
		public string Path
		{
			get { return path; }
			set { path = value; }
		}


		private int testRunNumber;

		[TaskAttribute("testRunNumber", Required = true)]
		public int TestRunNumber
		{
			get { return testRunNumber; }
			set { testRunNumber = value; }
		}


		private string resultsFile;

		[TaskAttribute("resultsFile")]
		public string ResultsFile
		{
			get { return resultsFile; }
			set { resultsFile = value; }
		}


		[TaskAttribute("lastRun")]
		public string LastRunString
		{
			// Logging comes before conversion, so text that fails to parse still appears in the
			// log before Convert.ToDateTime throws.
			set { Log(Level.Info, value);
				if (!string.IsNullOrEmpty(value))
					LastRun = Convert.ToDateTime(value, new DateTimeFormatProvider());
				else
					LastRun = null;
			}
		}


		[TaskAttribute("startTime")]
		public string StartTimeString
		{
			set
			{
				Log(Level.Info, value);
				if (!string.IsNullOrEmpty(value))
					StartTime = Convert.ToDateTime(value, new DateTimeFormatProvider());
				else
					StartTime = null;
			}
		}


		[TaskAttribute("endTime")]
		public string EndTimeString
		{
            set
            {
                Log(Level.Info, value);
                if (!string.IsNullOrEmpty(value))
                    EndTime = Convert.ToDateTime(value, new DateTimeFormatProvider());
                else
                    EndTime = null;
            }
		}


        /// <summary>
        /// Null means the lastRun attribute was missing or empty.
        /// </summary>
        private DateTime? lastRun;

		public DateTime? LastRun
		{
			get { return lastRun; }
			set { lastRun = value; }
		}


		private DateTime? startTime;

		public DateTime? StartTime
		{
			get { return startTime; }
			set { startTime = value; }
		}


        private DateTime? endTime;

		public DateTime? EndTime
		{
			get { return endTime; }
			set { endTime = value; }
		}


		private TestFileLanguage language;

		[TaskAttribute("language", Required = true)]
		public TestFileLanguage Language
		{
			get { return language; }
			set { language = value; }
		}


		private TestStateEnum state;

		/// <summary>
		/// The XML attribute is named state while the property is Result.
		/// </summary>
		[TaskAttribute("state", Required = true)]
		public TestStateEnum Result
		{
			get { return state; }
			set { state = value; }
		}
	}

	public class DateTimeFormatProvider : IFormatProvider
	{
		#region IFormatProvider Members

		/// <summary>
		/// Gives the invariant culture's date format, MM/dd/yyyy HH:mm:ss, so timestamps are read
		/// month first whatever the machine's culture.
		/// </summary>
		public object GetFormat(Type formatType)
		{
			return formatType == typeof(DateTimeFormatInfo) ? CultureInfo.InvariantCulture.DateTimeFormat : null;
		}

		#endregion
	}
}
