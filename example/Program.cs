// Starts the game at the scene named on the command line (default "BrokenTable") and runs the commands
// typed on standard input, one a line, until "quit" or the end of the input.
using System;

public static class Program {
	public static void Main(string[] args) {
		Host.Start(args.Length > 0 ? args[0] : "BrokenTable");
		string line;
		while ((line = Console.ReadLine()) != null)
			if (!Host.Execute(line)) break;
	}
}
