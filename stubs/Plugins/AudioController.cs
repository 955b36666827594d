// Plain stand-in for the audio toolkit's AudioController (a sound device): it plays nothing and
// records what it was asked to play and stop.
using System.Collections.Generic;

public static class AudioController {
	public static readonly List<string> Played = new List<string>();
	public static readonly List<string> Stopped = new List<string>();

	public static void Play(string name) {
		Played.Add(name);
	}

	public static void Stop(string name) {
		Stopped.Add(name);
	}
}
