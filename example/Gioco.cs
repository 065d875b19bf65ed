// The start: activates Play Games and signs in, loads the first scene, then runs the frames as the
// typed commands on standard input ask (see README.md).
using System;
using System.Globalization;
using GooglePlayGames;
using UnityEngine;

/// <summary>
/// Only the final callback result is printed; the game goes on whether or not sign-in succeeds.
/// </summary>
public static class Gioco {

	public static void Avvia() {
		PlayGamesPlatform.Activate();
		Social.localUser.Authenticate((bool riuscito) => Motore.Mostra("Play Games: " + (riuscito ? "signed in" : "not signed in")));
		Scene.Registra();
		Motore.Carica("logo");
	}

	static void Main() {
		Avvia();
		string riga;
		// Reading stops at the end of input, or as soon as the game has called Application.Quit.
		while (!Motore.uscito && (riga = Console.ReadLine()) != null) {
			Comando(riga);
		}
	}

	/// <summary>
	/// Tap, back and click queue their input and then run one frame so that the frame sees it; look
	/// and the store commands run no frame.
	/// </summary>
	public static void Comando(string riga) {
		string[] p = riga.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string cosa = p.Length == 0 ? string.Empty : p[0];
		// The store's track number, from 0 to 10; -1 when there is none.
		int n = p.Length == 3 && int.TryParse(p[2], out int traccia) && traccia >= 0 && traccia < 11 ? traccia : -1;
		if (cosa == "wait" && p.Length == 2 && float.TryParse(p[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float secondi)) {
			// Seconds become frames at 60 per second, rounded: wait 1.5 runs 90 frames, while wait
			// 0.001 or a negative time runs none.
			for (int i = 0; i < Math.Round(secondi * 60f) && !Motore.uscito; i++) {
				Motore.Passo();
			}
		} else if (cosa == "tap" && p.Length == 1) {
			Motore.Tocca();
			Motore.Passo();
		} else if (cosa == "back" && p.Length == 1) {
			Motore.Tasto(KeyCode.Escape);
			Motore.Passo();
		} else if (cosa == "click" && p.Length == 2) {
			Motore.Clicca(p[1]);
			Motore.Passo();
		} else if (cosa == "look" && p.Length == 1) {
			Console.Write(Motore.Schermo());
		} else if (cosa == "store" && (p.Length == 2 && p[1] == "close" || n >= 0 && (p[1] == "buy" || p[1] == "play"))) {
			// A store from an earlier livello scene is destroyed at the scene change and is no
			// longer active.
			if (Scene.negozio == null || !Scene.negozio.gameObject.activeInHierarchy) {
				Console.WriteLine("the store is not open");
			} else if (p[1] == "close") {
				Scene.negozio.chiudiShop();
			} else if (p[1] == "buy") {
				Scene.negozio.compraOsetta(n);
			} else {
				Scene.negozio.playMusica(n);
			}
		} else if (cosa != string.Empty) {
			// An empty or blank line prints nothing.
			Console.WriteLine("commands: wait S | tap | click NAME | back | store buy N | store play N | store close | look (N from 0 to 10)");
		}
	}
}
