/*
 * Keeps a numbered history of builds in an XML file. The constructor reads the whole file into a
 * Builds object at once. UpdateFile appends one build record carrying the next build number, the
 * source version, the date, any additional info and an optional log, then rewrites the whole file.
 * Build numbers come from a counter stored in the file, not from the number of records, so they
 * keep rising across updates.
 */
using Ixrora.Practices.ConfigurationManagement.Light.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace Ixrora.Practices.ConfigurationManagement.Light.BuildInfo
{
    public class BuildFileHelper
    {
        private Builds builds;

        /// <summary>
        /// Only the three-argument constructor sets date and sourceVersion, and UpdateFile refuses
        /// to run without them.
        /// </summary>
        private string date;
        private string sourceVersion;
        private string filePath;
		private List<AdditionalInfo> additionalInfo;

		public List<AdditionalInfo> AdditionalInfo
		{
			get { return additionalInfo; }
			set { additionalInfo = value; }
		}

        private string textLog;
        public string TextLog
        {
            get { return textLog; }
            set { textLog = value; }
        }

        private XmlSerializer serializer = new XmlSerializer(typeof(Builds));
        /// <summary>
        /// Parses TextLog, which must hold a Log document in XML.
        /// </summary>
        private XmlSerializer logSerializer = new XmlSerializer(typeof(Log));

        public BuildFileHelper(string filePath)
        {
            this.filePath = filePath;
            OpenFile();
        }

        public BuildFileHelper(string filePath, string sourceVersion, string date) : this (filePath)
        {
            this.sourceVersion = sourceVersion;
            this.date = date;
        }

        public int NextBuildNumber
        {
            get
            {
                return builds.NextBuildNumber;
            }
        }

        /// <summary>
        /// Searches linearly by Number; an unknown number throws rather than returning null.
        /// </summary>
        public Build GetBuildInfo(int buildNumber)
        {
            Build retorno = null;
            if (builds != null && builds.IndividualBuilds != null)
            {
                foreach (var build in builds.IndividualBuilds)
                {
                    if (build.Number == buildNumber)
                    {
                        retorno = build;
                        break;
                    }
                }
            }
            if (retorno == null)
            {
                throw new System.Exception(String.Format("There is no record of Build number {0}.", buildNumber));
            }
            return retorno;
        }

        public int BuildsCount
        {
            get
            {
                return builds.IndividualBuilds.Length;
            }

        }

        public void UpdateFile()
        {
            if (String.IsNullOrEmpty(sourceVersion) || String.IsNullOrEmpty(date) || String.IsNullOrEmpty(filePath))
            {
                throw new System.Exception("To update builds file sourceVersion, date and filepath must be provided.");
            }

            // Add to array
            Build last = new Build();
            last.Number = NextBuildNumber;
            last.Date = date;
            last.SourceVersion = sourceVersion;
			// AdditionalInfo is optional; when set, it is copied into an array on the new record.
			last.AdditionalInfo = this.AdditionalInfo == null ? null : this.AdditionalInfo.ToArray();
			
			if (!String.IsNullOrEmpty(TextLog))
            {
                Log log = (Log)logSerializer.Deserialize(XmlReader.Create(new StringReader(TextLog)));
                last.Log = log;
            }

            // Grows the array by one: with 4 builds, a 5-slot array gets the old builds at 0 to 3
            // and the new one at 4, and the counter then moves past the number just used.
            Build[] newBuildArray = new Build[builds.IndividualBuilds.Length + 1];
            builds.IndividualBuilds.CopyTo(newBuildArray, 0);
            newBuildArray[builds.IndividualBuilds.Length] = last;

            builds.IndividualBuilds = newBuildArray;
            builds.NextBuildNumber += 1;

            // Update file on disk
            using (StreamWriter tw = new StreamWriter(filePath))
            {
                serializer.Serialize(tw, builds);
            }
        }

        /// <summary>
        /// A missing file makes the StreamReader throw, so the constructor fails. An empty file,
        /// as UpdateBuildFile creates for a missing history, starts an empty history.
        /// </summary>
        private void OpenFile()
        {
            using (StreamReader tr = new StreamReader(filePath))
            {
                builds = tr.Peek() < 0 ? new Builds() : (Builds)serializer.Deserialize(XmlReader.Create(tr));
                // A file with no build records yields a null array, replaced here by an empty one
                // so BuildsCount and UpdateFile can use Length and CopyTo.
                if (builds.IndividualBuilds == null)
                {
                    builds.IndividualBuilds = new Build[0];
                }
            }

        }

    }
}
