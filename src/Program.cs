/*
 * Reads the saved profiles from profiles.xml in the working directory and prints numbered lists of
 * adapters, with each adapter's state and matching profile, and of profiles. It then loops over
 * typed lines of two one-based numbers, handing the chosen adapter name and profile to
 * clsProfileExecuter.ApplyProfile. The adapter names are read once, so the numbering stays fixed
 * for the whole session.
 */
using System;

namespace NetProfiles
{
	/// <summary>
	/// Console start: lists the adapters and the saved profiles, then applies each
	/// "adapter-number profile-number" line read from standard input.
	/// </summary>
	public static class Program
	{
		public static void Main()
		{
			// A declined prompt leaves this copy running without administrator rights.
			if (!VistaUacHelper.IsAdmin() && VistaUacHelper.RestartWithAdmin()) return;

			clsNetProfileList profiles = clsNetProfileList.Load("profiles.xml");
			string[] adapters = clsProfileExecuter.AdapterNames();

			Console.WriteLine("Adapters:");
			for (int i = 0; i < adapters.Length; i++)
			{
				Console.WriteLine("{0}. {1} ({2}), profile: {3}", i + 1, adapters[i],
					clsProfileExecuter.IsAdapterActive(adapters[i]) ? "active" : "inactive",
					clsProfileExecuter.GetCurrentProfile(adapters[i], profiles));
			}

			Console.WriteLine("Profiles:");
			for (int i = 0; i < profiles.Count; i++)
			{
				Console.WriteLine("{0}. {1}", i + 1, profiles[i].Name);
			}

			while (true)
			{
				Console.Write("adapter-number profile-number> ");
				string line = Console.ReadLine();
				// ReadLine gives null at end of input, so both a blank line and closed input end
				// the program.
				if (string.IsNullOrWhiteSpace(line)) return;

				string[] words = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				int adapter, profile;
				// For example, "1 2" picks indices 0 and 1. "1 x", "1 2 3" and "0 1" are all
				// rejected and prompt again.
				if (words.Length != 2 || !int.TryParse(words[0], out adapter) || !int.TryParse(words[1], out profile) ||
					adapter < 1 || adapter > adapters.Length || profile < 1 || profile > profiles.Count)
				{
					Console.WriteLine("Type an adapter number and a profile number from the lists above.");
					continue;
				}

				clsProfileExecuter.ApplyProfile(adapters[adapter - 1], profiles[profile - 1]);
				Console.WriteLine("Applied {0} to {1}.", profiles[profile - 1].Name, adapters[adapter - 1]);
			}
		}
	}
}
