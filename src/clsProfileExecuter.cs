/*
 * Reads and changes the IPv4 settings of Ethernet and Wi-Fi adapters. ApplyProfile turns a profile
 * into netsh command lines and starts them, while GetCurrentProfile reads an adapter's first IPv4
 * address, mask, gateway and DNS server and looks for a profile holding the same four strings. All
 * lookups by name go through the same filtered adapter list, which is rebuilt on every access.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Net;
using System.Diagnostics;
using System.Linq;
using System.Net.Sockets;

namespace NetProfiles
{
	public static class clsProfileExecuter
	{

		private static List<NetworkInterface> Adapters
		{
			get
			{
				var found = from ni in NetworkInterface.GetAllNetworkInterfaces()
							where ni.NetworkInterfaceType == NetworkInterfaceType.Ethernet ||
							ni.NetworkInterfaceType == NetworkInterfaceType.Wireless80211
							select ni;

				return found.ToList<NetworkInterface>();
			}
		}
		/// <summary>
		/// The kind of list is chosen by the type of its first element: plain addresses, gateway
		/// entries, or otherwise address entries such as unicast ones. Returns the first IPv4
		/// address as text, or an empty string when there is none.
		/// </summary>
		private static string GetIPFromCollection(System.Collections.IList addresses)
		{
			IEnumerable<IPAddress> found;

			if (addresses.Count == 0) return "";

			if (addresses[0] is IPAddress)
			{
				found = from IPAddress ipai in addresses
						where ipai.AddressFamily == AddressFamily.InterNetwork
						select ipai;

				return found.Count() > 0 ? found.First<IPAddress>().ToString() : "";

			}
			else if (addresses[0] is GatewayIPAddressInformation)
			{
				// Only IPv4 gateways are kept, as for the other lists, so an IPv6 gateway listed
				// first is skipped.
				found = from GatewayIPAddressInformation ipai in addresses
						where ipai.Address.AddressFamily == AddressFamily.InterNetwork
						select ipai.Address;

				return found.Count() > 0 ? found.First<IPAddress>().ToString() : "";

			}
			else
			{
				found = from IPAddressInformation ipai in addresses
						where ipai.Address.AddressFamily == AddressFamily.InterNetwork
						select ipai.Address;

				return found.Count() > 0 ? found.First<IPAddress>().ToString() : "";
			}
		}


		/// <summary>
		/// An IPv4 entry whose mask is null gives an empty string, as does having no IPv4 entry at
		/// all.
		/// </summary>
		private static string GetIPMask(UnicastIPAddressInformationCollection addresses)
		{
			var found = from ipai in addresses
						where ipai.Address.AddressFamily == AddressFamily.InterNetwork
						select ipai.IPv4Mask;

			if (found.Count() > 0) 
			{
				if (found.First() != null) return found.First().ToString();
			} 

			return "";
		}

		/// <summary>
		/// Only quotes are removed, keeping spaces, because the name is wrapped in quotes inside
		/// the command.
		/// </summary>
		private static string CleanAdapter(string value)
		{
			return value == null ? null : value.Replace("\"", "");
		}

		private static string CleanValue(string value)
		{
			return value == null ? null : new string(value.Where(c => !char.IsWhiteSpace(c) && c != '"').ToArray());
		}

		public static void ApplyProfile(string adapter, clsNetProfile profile)
		{
			List<string> cmds = new List<string>();

			adapter = CleanAdapter(adapter);

			// A profile named DHCP switches both the address and DNS to automatic and ignores its
			// other fields.
			if (profile.Name == "DHCP")
			{
				cmds.Add(@"interface ip set address ""<ADAPTER>"" dhcp".Replace("<ADAPTER>", adapter));
				cmds.Add(@"interface ip set dnsserver ""<ADAPTER>"" dhcp".Replace("<ADAPTER>", adapter));
			}
			else
			{
				string cmd = @"interface ip set address ""<ADAPTER>"" static <IP> <MASK> <GATEWAY>";
				cmd = cmd.Replace("<ADAPTER>", adapter);
				cmd = cmd.Replace("<IP>", CleanValue(profile.IP));
				cmd = cmd.Replace("<MASK>", CleanValue(profile.SubnetMask));
				cmd = cmd.Replace("<GATEWAY>", CleanValue(profile.Gateway));
				cmds.Add(cmd);

				cmd = @"interface ip set dnsserver ""<ADAPTER>"" static <DNS>";
				cmd = cmd.Replace("<ADAPTER>", adapter);
				cmd = cmd.Replace("<DNS>", CleanValue(profile.DNS));
				cmds.Add(cmd);
			}

			// Each netsh call is started without waiting, so the two commands may run concurrently
			// and failures are not reported; each Process object is disposed at once to release its
			// handle, which leaves the process running.
			foreach (string arg in cmds)
			{
				Process.Start(
					new ProcessStartInfo
					{
						FileName = @"C:\Windows\System32\netsh.exe"
						,
						Arguments = arg
						,
						UseShellExecute = false
						,
						WindowStyle = ProcessWindowStyle.Hidden
						,
						CreateNoWindow = true
					}
				).Dispose();

			}

		}

		public static string GetCurrentProfile(string adapter, clsNetProfileList profiles)
		{
			string currentProfile = "unknown";

			var foundIF = from ni in Adapters
						  where ni.Name == adapter
						  select ni;

			// First throws if no Ethernet or Wi-Fi adapter has exactly this name.
			IPInterfaceProperties ip = foundIF.First<NetworkInterface>().GetIPProperties();

			clsNetProfile AdapterProfile = new clsNetProfile();

			AdapterProfile.IP = GetIPFromCollection(ip.UnicastAddresses.ToList<UnicastIPAddressInformation>());
			AdapterProfile.DNS = GetIPFromCollection(ip.DnsAddresses.ToList<IPAddress>());
			AdapterProfile.Gateway = GetIPFromCollection(ip.GatewayAddresses.ToList<GatewayIPAddressInformation>());
			AdapterProfile.SubnetMask = GetIPMask(ip.UnicastAddresses);

			// Matching is by exact string, so an adapter without a gateway yields an empty Gateway
			// and matches only profiles whose Gateway is empty.
			var result = from profile in profiles
						 where (profile.IP == AdapterProfile.IP &&
						  profile.SubnetMask == AdapterProfile.SubnetMask &&
						  profile.Gateway == AdapterProfile.Gateway &&
						  profile.DNS == AdapterProfile.DNS)
						 select profile.Name;

			// A matching stored profile wins even on a DHCP adapter; without a match, a DHCP
			// adapter reports DHCP and any other adapter reports unknown.
			if (result.Count() > 0)
			{
				currentProfile = result.First();
			}
			else
				if (ip.GetIPv4Properties().IsDhcpEnabled)
					return "DHCP";

			return currentProfile;
		}

		/// <summary>
		/// Sorted with the default string comparer; these are the names that GetCurrentProfile and
		/// IsAdapterActive accept.
		/// </summary>
		public static string[] AdapterNames()
		{

			var found = (from ni in Adapters.OrderBy<NetworkInterface, string>(ni => ni.Name)
						 select ni.Name);

			return found.ToArray<string>();
		}

		public static bool IsAdapterActive(string name)
		{
			var statuses = from ni in Adapters
						where ni.Name == name
						select ni.OperationalStatus;

			Debug.WriteLine(name + " in Status:" + statuses.First().ToString());

			// Only an Up adapter counts as active; an unknown name throws.
			return (statuses.First() == OperationalStatus.Up);
		}

	}
}
