using System;
using System.Collections.Concurrent;
using System.Threading;

/// <summary>
/// Starts the game and runs its frames; each line of standard input is a command for the host. Ends
/// on quit, when the game quits, or at the end of the input.
/// </summary>
static class Program
{
	static void Main()
	{
		var host = new Host();
		Console.Write(host.Start());
		var lines = new BlockingCollection<string>();
		new Thread(() => {
			string line;
			while ((line = Console.ReadLine()) != null) lines.Add(line);
			lines.CompleteAdding();
		}) { IsBackground = true }.Start();
		while (!host.Quit)
		{
			string line;
			if (lines.TryTake(out line)) Console.Write(host.Execute(line));
			else if (lines.IsCompleted) break;
			else host.RunFrame();
		}
		host.Stop();
		Environment.Exit(0);
	}
}
