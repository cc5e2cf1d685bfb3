/*
 * Runs Main with scripted input. "1 2" applies Office to the first adapter, "9 9" is out of range
 * because only two profiles exist, and the empty line ends the loop. netsh.log should then show
 * two calls for that adapter.
 */
using System;
using System.IO;
using NetProfiles;
using Xunit;

[Collection("netsh")]
public class ProgramTests
{
	[Fact]
	public void MainListsAdaptersAndProfilesAndAppliesTypedLines()
	{
		File.Delete("netsh.log");
		string adapter = clsProfileExecuter.AdapterNames()[0];
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetIn(new StringReader("1 2\n9 9\n\n"));
		Console.SetOut(output);
		try
		{
			Program.Main();
		}
		finally
		{
			// Restoring in finally keeps a throwing Main from leaving later output redirected.
			Console.SetOut(console);
		}

		string text = output.ToString();
		Assert.Contains("1. " + adapter + " (", text);
		Assert.Contains("1. DHCP", text);
		Assert.Contains("2. Office", text);
		Assert.Contains("Applied Office to " + adapter + ".", text);
		Assert.Contains("Type an adapter number and a profile number", text);
		Assert.Equal(2, ApplyProfileTests.WaitForCalls(adapter, 2).Length);
	}
}
