/*
 * Loads profiles.xml from the test's working directory and checks that it holds exactly two
 * profiles, DHCP then Office, with Office's four address values.
 */
using NetProfiles;
using Xunit;

public class ProfileListTests
{
	[Fact]
	public void LoadingTheShippedProfilesGivesTheirValues()
	{
		clsNetProfileList profiles = clsNetProfileList.Load("profiles.xml");

		Assert.Equal(2, profiles.Count);
		Assert.Equal("DHCP", profiles[0].Name);
		Assert.Equal("Office", profiles[1].Name);
		Assert.Equal("192.168.1.50", profiles[1].IP);
		Assert.Equal("255.255.255.0", profiles[1].SubnetMask);
		Assert.Equal("192.168.1.1", profiles[1].Gateway);
		Assert.Equal("192.168.1.1", profiles[1].DNS);
	}
}
