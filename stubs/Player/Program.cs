// The start: stands in for Unity's player. It starts the server stand-in, registers the table of scenes,
// loads SceneBoot, runs frames and reads typed commands from standard input (see README.md).
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		PlayerHost.Boot();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "quit")
			{
				break;
			}
			try
			{
				string output = PlayerHost.Execute(line);
				if (!string.IsNullOrEmpty(output))
				{
					Console.WriteLine(output);
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
		}
		PlayerHost.Shutdown();
		return 0;
	}
}
