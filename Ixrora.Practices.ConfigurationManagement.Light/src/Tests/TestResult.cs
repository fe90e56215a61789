/*
 * Describes one run of a test file: its state, where its output was left, its run number and its
 * timing. The same properties serve as XML attributes when results are saved and as NAnt task
 * attributes in build scripts.
 */
namespace Ixrora.Practices.ConfigurationManagement.Light.Tests
{
	using System;
	using System.Xml.Serialization;
	using NAnt.Core.Attributes;
	using Ixrora.Practices.ConfigurationManagement.Light.Common;

	/// <summary>
	/// A test result
	/// </summary>
	public class TestResult
	{
		/// <summary>
		/// Current state of the test
		/// </summary>
		[XmlAttribute("state")]
		[TaskAttribute("state", Required = true)]
		public TestStateEnum State { get; set; }

		/// <summary>
		/// Last time that this test was run by us
		/// </summary>
		public DateTime? LastRun { get; set; }

		/// <summary>
		/// Paired with EndTime: when results are saved and both are set, their difference fills
		/// RunTime.
		/// </summary>
		public DateTime? StartTime { get; set; }

		public DateTime? EndTime { get; set; }

		/// <summary>
		/// Last time it took to run
		/// </summary>
		public double? RunTime { get; set; }

		/// <summary>
		/// Path to the file where the results of the test were left
		/// </summary>
		[XmlAttribute("resultsFile")]
		public string ResultsFile { get; set; }

		/// <summary>
		/// Test that this pertains to
		/// </summary>
		[BuildElement("TestFile", Required = true)]
		public TestFile TestFile { get; set; }

		/// <summary>
		/// Which number test run is this
		/// </summary>
		[XmlAttribute("testRunNumber")]
		public int TestRunNumber { get; set; }
	}
}
