// Stand-in for the Google Play Games plug-in (not the plug-in): signs in a local player, keeps each
// leaderboard's best score on this machine and prints the leaderboard when it is asked to show it.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi { }

namespace GooglePlayGames {

	public class PlayGamesPlatform : ISocialPlatform, ILocalUser {
		static PlayGamesPlatform istanza;
		Dictionary<string, long> migliori = new Dictionary<string, long>();

		public bool authenticated { get; private set; }

		public ILocalUser localUser => this;

		public static PlayGamesPlatform Activate() {
			istanza = istanza ?? new PlayGamesPlatform();
			Social.Active = istanza;
			return istanza;
		}

		public void Authenticate(Action<bool> callback) {
			authenticated = true;
			callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback) {
			migliori[board] = Math.Max(score, migliori.GetValueOrDefault(board));
			Motore.Mostra("Play Games: score " + score + " sent to " + board);
			callback(true);
		}

		public void ShowLeaderboardUI(string board) {
			Motore.Mostra("Play Games leaderboard " + board + ": " + (migliori.TryGetValue(board, out long best) ? "best " + best : "no scores yet"));
		}
	}
}
