// Starts the game: dotnet run --project host -- SAVEDIR, then one command a line on standard input.
using System;
using System.IO;

public static class Program {
	public static void Main (string[] args) {
		string saveDir = args.Length > 0 ? args[0] : Directory.GetCurrentDirectory();
		Directory.CreateDirectory(saveDir);
		GameHost host = new GameHost(saveDir);
		string line;
		while(!host.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit"){
			Console.WriteLine("> " + line);
			string output = host.run(line);
			if(!string.IsNullOrEmpty(output)) Console.WriteLine(output);
		}
	}
}
