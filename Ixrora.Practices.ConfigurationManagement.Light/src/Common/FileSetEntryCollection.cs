namespace Ixrora.Practices.ConfigurationManagement.Light.Common
{
	using System.Collections.Generic;
	using NAnt.Core.Types;

	/// <summary>
	/// Collection of fileset entries
	/// </summary>
	/// <typeparam name="FileSetEntryType">The fileset entry type</typeparam>
	public class FileSetEntryCollection<FileSetEntryType> : List<FileSetEntryType>
		where FileSetEntryType : FileSetEntry
	{

	}
}
