using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using NetProfiles;
using Xunit;

// These tests read netsh.log, which the netsh stand-in writes in the current directory, so
// they run one at a time; stubs/with-netsh must have put the stand-in on PATH.
[Collection("netsh")]
public class ApplyProfileTests
{
	// The netsh calls are not awaited: wait until the log holds the calls for this adapter.
	public static string[] WaitForCalls(string adapter, int count)
	{
		Stopwatch watch = Stopwatch.StartNew();
		string[] calls = new string[0];
		while (calls.Length < count && watch.ElapsedMilliseconds < 10000)
		{
			Thread.Sleep(50);
			if (File.Exists("netsh.log"))
				calls = File.ReadAllLines("netsh.log").Where(l => l.Contains(" " + adapter + " ")).ToArray();
		}
		return calls.OrderBy(l => l).ToArray();
	}

	[Fact]
	public void StaticProfileSetsAddressAndDnsWithoutWhitespaceOrQuotes()
	{
		File.Delete("netsh.log");
		clsProfileExecuter.ApplyProfile("Wi\"Fi 2", new clsNetProfile { Name = "Lab", IP = " 10.0.0. 5", SubnetMask = "255.255.\"255.0", Gateway = "10.0.0.1\t", DNS = "10.0.0. 53" });

		Assert.Equal(new[] {
			"interface ip set address WiFi 2 static 10.0.0.5 255.255.255.0 10.0.0.1",
			"interface ip set dnsserver WiFi 2 static 10.0.0.53" }, WaitForCalls("WiFi 2", 2));
	}

	[Fact]
	public void DhcpProfileSwitchesBothToDhcpWhateverItsValues()
	{
		File.Delete("netsh.log");
		clsProfileExecuter.ApplyProfile("Local Area Connection", new clsNetProfile { Name = "DHCP", IP = "10.0.0.5", SubnetMask = "255.0.0.0", Gateway = "10.0.0.1", DNS = "10.0.0.1" });

		Assert.Equal(new[] {
			"interface ip set address Local Area Connection dhcp",
			"interface ip set dnsserver Local Area Connection dhcp" }, WaitForCalls("Local Area Connection", 2));
	}
}
