using System;
using System.IO;
using System.Linq;
using Xunit;

// The engine stand-in keeps one scene per process: the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A test's own game: a fresh GAME_DATA folder, the host's scenes, and the host's commands run in
/// unpaced frames.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string dataFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	protected Host host;

	protected GameTest()
	{
		Directory.CreateDirectory(dataFolder);
		Environment.SetEnvironmentVariable("GAME_DATA", dataFolder);
	}

	/// <summary>Starts the game (again, with the same saved state) and returns what it printed.</summary>
	protected string Start(bool paced = false)
	{
		host?.Stop();
		// A new process starts with no listeners; the menus of earlier starts stay subscribed here.
		MessageBus.OnParamChanged = null;
		host = new Host { Paced = paced };
		return host.Start();
	}

	/// <summary>Carries out the host's commands in turn and returns all they printed.</summary>
	protected string Run(params string[] commands)
	{
		return string.Concat(commands.Select(c => host.Execute(c)));
	}

	/// <summary>The line of the screen dump whose path ends with the given name, without the path.</summary>
	protected string Shown(string screen, string pathEnd)
	{
		string line = screen.Split('\n').Select(l => l.TrimEnd('\r')).FirstOrDefault(l => l.Contains(pathEnd + ": "));
		return line?.Substring(line.IndexOf(pathEnd + ": ") + pathEnd.Length + 2);
	}

	public void Dispose()
	{
		host?.Stop();
		try { Directory.Delete(dataFolder, true); } catch (IOException) { }
	}
}
