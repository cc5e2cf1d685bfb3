/*
 * Checks clsProfileExecuter's adapter queries against the live network data of the machine running
 * the tests. One test compares each listed adapter's activity with OperationalStatus.Up and
 * expects an unknown name to throw. The other builds profiles from one adapter's live IPv4
 * address, mask, gateway and DNS, and expects a match only when all four agree.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using NetProfiles;
using Xunit;

public class AdapterTests
{
	[Fact]
	public void AdapterIsActiveExactlyWhenUpAndAnUnknownNameThrows()
	{
		foreach (string name in clsProfileExecuter.AdapterNames())
		{
			// First throws when a listed name has no live interface, so this also requires every
			// name from AdapterNames to be a real interface name.
			NetworkInterface ni = NetworkInterface.GetAllNetworkInterfaces().First(n => n.Name == name);
			Assert.Equal(ni.OperationalStatus == OperationalStatus.Up, clsProfileExecuter.IsAdapterActive(name));
		}
		Assert.Throws<InvalidOperationException>(() => clsProfileExecuter.IsAdapterActive("no such adapter"));
	}

	private static string IPv4(System.Collections.Generic.IEnumerable<IPAddress> addresses)
	{
		return addresses.First(a => a.AddressFamily == AddressFamily.InterNetwork).ToString();
	}

	[Fact]
	public void CurrentProfileIsTheSavedOneWithAllFourLiveValues()
	{
		// Fails on a machine where no listed adapter has an IPv4 gateway.
		NetworkInterface ni = NetworkInterface.GetAllNetworkInterfaces().First(n => clsProfileExecuter.AdapterNames().Contains(n.Name) &&
			n.GetIPProperties().GatewayAddresses.Any(g => g.Address.AddressFamily == AddressFamily.InterNetwork));
		IPInterfaceProperties ip = ni.GetIPProperties();
		UnicastIPAddressInformation unicast = ip.UnicastAddresses.First(u => u.Address.AddressFamily == AddressFamily.InterNetwork);
		string address = unicast.Address.ToString(), mask = unicast.IPv4Mask.ToString();
		string gateway = IPv4(ip.GatewayAddresses.Select(g => g.Address)), dns = IPv4(ip.DnsAddresses);

		clsNetProfileList profiles = new clsNetProfileList();
		profiles.Add(new clsNetProfile { Name = "other IP", IP = "0.0.0.1", SubnetMask = mask, Gateway = gateway, DNS = dns });
		profiles.Add(new clsNetProfile { Name = "other mask", IP = address, SubnetMask = "255.255.255.254", Gateway = gateway, DNS = dns });
		profiles.Add(new clsNetProfile { Name = "other gateway", IP = address, SubnetMask = mask, Gateway = "0.0.0.1", DNS = dns });
		profiles.Add(new clsNetProfile { Name = "other DNS", IP = address, SubnetMask = mask, Gateway = gateway, DNS = "0.0.0.1" });
		// Each profile differs from the live values in exactly one field, so none may match, and
		// the expected result is the text "unknown".
		Assert.Equal("unknown", clsProfileExecuter.GetCurrentProfile(ni.Name, profiles));

		profiles.Add(new clsNetProfile { Name = "live", IP = address, SubnetMask = mask, Gateway = gateway, DNS = dns });
		Assert.Equal("live", clsProfileExecuter.GetCurrentProfile(ni.Name, profiles));
	}
}
