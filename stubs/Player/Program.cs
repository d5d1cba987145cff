// Stand-in for the Unity player: loads the first scene of the scene list and runs the frame loop until Application.Quit.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
	const float FrameTime = 1f / 60f;

	// Options: --frames N, --seconds S (game time), and a scene name opened once the first scene has run.
	static int Main(string[] args)
	{
		int frames = -1;
		double seconds = -1;
		string scene = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--frames") frames = int.Parse(args[++i], CultureInfo.InvariantCulture);
			else if (args[i] == "--seconds") seconds = double.Parse(args[++i], CultureInfo.InvariantCulture);
			else scene = args[i];
		}
		new Thread(ReadConsole) { IsBackground = true }.Start();
		Engine.Boot();
		Stopwatch clock = Stopwatch.StartNew();
		for (int n = 0; !Engine.quitRequested && (frames < 0 || n < frames) && (seconds < 0 || Time.time < seconds); n++)
		{
			Engine.Step(FrameTime);
			if (n == 0 && scene != null) SceneManager.LoadScene(scene);
			double wait = (n + 1) * FrameTime - clock.Elapsed.TotalSeconds;
			if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
		}
		Engine.Shutdown();
		return 0;
	}

	// Console lines run on the main thread between frames.
	static void ReadConsole()
	{
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string command = line.Trim();
			if (command.Length > 0) Engine.Post(() => Command(command));
		}
	}

	static void Command(string command)
	{
		if (command == "quit") Application.Quit();
		else Console.WriteLine("unknown command: " + command);
	}
}
