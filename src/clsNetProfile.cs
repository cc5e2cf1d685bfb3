namespace NetProfiles
{
	/// <summary>
	/// A saved address profile: its name and the IPv4 values that netsh sets for it.
	/// </summary>
	public class clsNetProfile
	{
		public string Name { get; set; }
		public string IP { get; set; }
		public string SubnetMask { get; set; }
		public string Gateway { get; set; }
		public string DNS { get; set; }
	}
}
