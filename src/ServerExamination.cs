using System;

/// <summary>
/// The game's server. The setting GAME_SERVER_URL points it elsewhere; by default it is this machine.
/// </summary>
public static class ServerExamination {
	public static string BaseURL {
		get {
			var url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			if(string.IsNullOrEmpty(url)) {
				url = "http://localhost/neet/";
			}
			return url.EndsWith("/") ? url : url + "/";
		}
	}
}
