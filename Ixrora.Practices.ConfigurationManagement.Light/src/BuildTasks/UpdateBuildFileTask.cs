/*
 * Implements the UpdateBuildFile task, which records a build in a history file through
 * BuildFileHelper and can publish the next build number to a project property. The file is created
 * empty if it is missing. The helper then gets the version, the formatted date, the extra
 * name-value pairs and the changelog. The next number is read, and only then is the file updated.
 */
namespace Ixrora.Practices.ConfigurationManagement.Light.BuildTasks
{
	using System;
	using System.IO;
	using System.Collections.Generic;
	using NAnt.Core;
	using NAnt.Core.Attributes;
	using Ixrora.Practices.ConfigurationManagement.Light.BuildInfo;

	/// <summary>
	/// Task to update build file containing last successful build in "previuousBuild" attribute, and adding new build history <see cref="BuildInfo.BuildFileHelper">BuildFileHelper class</see> when there is no changes to generate artifact.
	/// </summary>
	[TaskName("UpdateBuildFile")]
	public class UpdateBuildFileTask : Task
	{
		/// <summary>
		/// Holds the date as the text produced by the Date setter, and stays null until NAnt
		/// assigns the attribute.
		/// </summary>
		private string date = null;		
		private int nextBuildNumber = 0;
		private List<AdditionalInfo> additionalInfo = new List<AdditionalInfo>();

		[TaskAttribute("filePath", Required = true)]
		[StringValidator(AllowEmpty = false)]
		public string FilePath { get; set; }

		[TaskAttribute("sourceVersion", Required = true)]
		[StringValidator(AllowEmpty = false)]
		public string SourceVersion { get; set; }

		/// <summary>
		/// Write-only: only the formatted text is kept, as day/month/year and 24-hour time. K adds
		/// the offset, Z for UTC, or nothing when the kind is unspecified.
		/// </summary>
		[TaskAttribute("date", Required = true)]
		[StringValidator(AllowEmpty = false)]
		public DateTime Date { set { date = value.ToString("dd/MM/yyyy HH:mm:ss K"); } }

		public string DateString { get { return date; } }

		[TaskAttribute("nextBuild", Required = false)]
		[StringValidator(AllowEmpty = false)]
		public string NextBuildProperty { get; set; }


		[TaskAttribute("changelog", Required = false)]
		[StringValidator(AllowEmpty = false)]
		public string Changelog { get; set; }


		/// <summary>
		/// Each batch of AdditionalInfo elements is appended, so earlier entries in the list are
		/// kept rather than replaced.
		/// </summary>
		[BuildElementArray("AdditionalInfo")]
		public AdditionalInfo[] infoElements 
		{ set 
			{ 
				foreach (AdditionalInfo additional in value)
				{
					additionalInfo.Add(additional);
				}
			}
		}

		#region public methods
		/// <summary>
		/// Copies a script element into the BuildInfo AdditionalInfo type of the same name, which
		/// BuildFileHelper takes. It serves as the ConvertAll converter.
		/// </summary>
		public static Ixrora.Practices.ConfigurationManagement.Light.BuildInfo.AdditionalInfo ConvertAdditionalInfo(AdditionalInfo target)
		{
			return new Ixrora.Practices.ConfigurationManagement.Light.BuildInfo.AdditionalInfo { InfoName = target.InfoName, InfoValue = target.InfoValue };
		}
		#endregion

		#region protected methods

		protected void CheckFileExists()
		{
			// File must exists for this task
			if (!File.Exists(FilePath))
			{
				Log(Level.Verbose, "File {0} did not exist. Created an empty one.", FilePath);
				// File.Create returns an open stream, and disposing it at once frees the file for
				// the helper.
				File.Create(FilePath).Dispose();
			}
		}

		protected override void ExecuteTask()
		{
			// Called outside the try, so a failure while creating the file is not wrapped in the
			// BuildException below.
			CheckFileExists();

			try
			{
				
				BuildFileHelper modifier = new BuildFileHelper(FilePath, SourceVersion, DateString);

				modifier.AdditionalInfo = additionalInfo.ConvertAll<Ixrora.Practices.ConfigurationManagement.Light.BuildInfo.AdditionalInfo>(ConvertAdditionalInfo);

				modifier.TextLog = Changelog;
				PrintParameters();
				nextBuildNumber=modifier.NextBuildNumber;		// well...here we used the "UpdateFile" later because "nextBuild" should return the expected build number.
				modifier.UpdateFile();

				Log(Level.Verbose, "Read {0} builds, next build number is {1}", modifier.BuildsCount, modifier.NextBuildNumber);
				// Without nextBuild the number is only logged. Otherwise the named project
				// property is set or overwritten with the number captured before UpdateFile.
				if (!String.IsNullOrEmpty(NextBuildProperty))
				{
					Project.Properties[NextBuildProperty] = nextBuildNumber.ToString();
				}

				PrintReturnValues();
				

			}
			catch (Exception e)
			{
				// Every failure, helper errors included, is rethrown naming the file, with the
				// original kept as the inner exception.
				throw new BuildException(string.Format("Could not update file {0}", FilePath), e);
			}
		}

		private void PrintReturnValues()
		{
			Log(Level.Verbose, "Return Values:");			
			Log(Level.Verbose, string.Format("<-NextBuild:{0}.", nextBuildNumber));
		}

		protected void PrintParameters()
		{
			Log(Level.Verbose, "Parameters:");
			Log(Level.Verbose, string.Format("->FilePath:{0}.", FilePath));
			Log(Level.Verbose, string.Format("->SourceVersion:{0}.", SourceVersion));
			Log(Level.Verbose, string.Format("->Date:{0}.", DateString));
		}
		#endregion
	}

	#region AdditionalInfo buld elemenet class

	/// <summary>
	/// Nested element of the task, whose name and value are both required and must be non-empty.
	/// </summary>
	[ElementName("AdditionalInfo")]
	public class AdditionalInfo:Element
	{
		[TaskAttribute("name", Required = true)]
		[StringValidator(AllowEmpty = false)]
		public string InfoName { get; set; }
		
		[TaskAttribute("value", Required = true)]
		[StringValidator(AllowEmpty = false)]
		public string InfoValue { get; set; }

	}
	#endregion
}
