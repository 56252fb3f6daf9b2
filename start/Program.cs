// The start: loads the scene (Scene.cs) so that Map.Awake boots the game, runs its frames on the engine stand-in,
// turns the command line's taps into Input for their frame, then quits (OnApplicationQuit: the game saves).
//   dotnet run --project start -- [--frames N] [--tap X,Y@FRAME]... [--prefs FILE] [--new] [--trace]
// X,Y: screen pixels from the bottom left (Screen.width x Screen.height); the tap is pressed at FRAME and
// released at FRAME+1. A frame is Time.deltaTime (0.02 s). The game's log lines are printed as they come; the last
// line is the mode, the clock, the target and the hero's area and position. --new starts from no saved data;
// --trace also prints a line at each change of the game's mode. The exit code is 1 if a game callback threw.
// A first run (1334x750): the title's opening roll ends near frame 425; a tap in the middle readies the title and a
// second one starts the game: --tap 667,375@450 --tap 667,375@480 (TITLE_TO_GAME at 481, OPENING at 741, GAME at
// 1002). In the game the hero stands at (667,210); --tap 900,210@1100 walks it right along the road.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		int frames = 600;
		List<KeyValuePair<Vector2, int>> taps = new List<KeyValuePair<Vector2, int>>();
		string prefs = "playerprefs.prefs";
		bool fresh = false;
		bool trace = false;

		for (int i = 0; i < args.Length; i++)
		{
			string a = args[i];
			if (a == "--frames" && i + 1 < args.Length) frames = int.Parse(args[++i], CultureInfo.InvariantCulture);
			else if (a == "--prefs" && i + 1 < args.Length) prefs = args[++i];
			else if (a == "--new") fresh = true;
			else if (a == "--trace") trace = true;
			else if (a == "--tap" && i + 1 < args.Length)
			{
				// X,Y@FRAME
				string[] at = args[++i].Split('@');
				string[] xy = at[0].Split(',');
				if (at.Length != 2 || xy.Length != 2)
				{
					Console.Error.WriteLine("--tap wants X,Y@FRAME, got " + args[i]);
					return 2;
				}
				Vector2 pos = new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
				int frame = int.Parse(at[1], CultureInfo.InvariantCulture);
				taps.Add(new KeyValuePair<Vector2, int>(pos, frame));
				if (frame + 1 > frames) frames = frame + 1;
			}
			else
			{
				Console.Error.WriteLine("usage: Start [--frames N] [--tap X,Y@FRAME]... [--prefs FILE] [--new] [--trace]");
				return 2;
			}
		}

		if (fresh && File.Exists(prefs)) File.Delete(prefs);
		PlayerPrefs.path = prefs;

		Scene.Boot();
		if (trace)
		{
			Data.eMODE mode = o.d.mode;
			Console.WriteLine("frame=0 " + Scene.Status());
			while (Engine.frameCount < frames && !Application.quitRequested)
			{
				Scene.Run(Engine.frameCount + 1, taps);
				if (o.d.mode != mode)
				{
					mode = o.d.mode;
					Console.WriteLine("frame=" + Engine.frameCount + " " + Scene.Status());
				}
			}
		}
		Scene.Run(frames, taps);
		Engine.Quit();

		Console.WriteLine("frame=" + Engine.frameCount + " " + Scene.Status());
		return Engine.exceptions.Count == 0 ? 0 : 1;
	}
}
