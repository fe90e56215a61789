/*
 * Identifies a test file by path, language and number of runs, with value equality over those
 * three fields.
 */
namespace Ixrora.Practices.ConfigurationManagement.Light.Tests
{
	using System;
	using System.Xml.Serialization;
	using NAnt.Core.Attributes;
	using Ixrora.Practices.ConfigurationManagement.Light.Common;

	/// <summary>
	/// A file that contains tests for one language
	/// </summary>
	public class TestFile : FileSetFile, IEquatable<TestFile>
	{
		/// <summary>
		/// Language of the tests in the file
		/// </summary>
		[XmlAttribute("language")]
		[TaskAttribute("language", Required = true)]
		public TestFileLanguage Language { get; set; }

		/// <summary>
		/// The number of times to run the test
		/// </summary>
		[XmlAttribute("numberOfRuns")]
		public int NumberOfRuns { get; set; }

		#region IEquatable<TestFile> Members

		public override bool Equals(object obj)
		{
			bool areEqual = false;
			
			if (obj != null && obj is TestFile)
			{
				TestFile test = (TestFile) obj;
				// Paths match ignoring case under the current culture, while language and run
				// count must match exactly. A null Path on this instance throws here.
				areEqual =  this.Path.Equals(test.Path, StringComparison.CurrentCultureIgnoreCase) && this.Language.Equals(test.Language) && this.NumberOfRuns.Equals(test.NumberOfRuns);
			}
			else
			{
				// Anything that is not a TestFile, including null, falls back to reference
				// equality and so compares unequal.
				areEqual = base.Equals(obj);
			}

			return areEqual;
		}

		public override int GetHashCode()
		{
			// Hashes the path ignoring case, as Equals compares it.
			return (Path != null ? StringComparer.CurrentCultureIgnoreCase.GetHashCode(Path) : 0) + Language.GetHashCode() + NumberOfRuns.GetHashCode();
		}

		public bool Equals(TestFile other)
		{
			// Goes through the object overload, so a null argument yields false.
			return this.Equals(other as object);
		}

		public override string ToString()
		{
			return this.Path;
		}

		#endregion
	}
}
