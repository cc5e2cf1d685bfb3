using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace NetProfiles
{
	/// <summary>
	/// The saved profiles, as read from an XML file.
	/// </summary>
	public class clsNetProfileList : List<clsNetProfile>
	{
		public static clsNetProfileList Load(string path)
		{
			using (FileStream file = File.OpenRead(path))
			{
				return (clsNetProfileList)new XmlSerializer(typeof(clsNetProfileList)).Deserialize(file);
			}
		}
	}
}
