// Each job of the game, driven as a player would: the typed commands of the start, on the scenes
// that example/ builds, with a fresh data folder for each test.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Giochi {

	StringWriter uscita = new StringWriter();
	string cartella = Directory.CreateTempSubdirectory().FullName;

	public Giochi() {
		Console.SetOut(uscita);
		Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
	}

	/// <summary>A new run of the program on the same phone: the game's statics as a new process has them.</summary>
	void Avvia() {
		Environment.SetEnvironmentVariable("GAME_DATA", cartella);
		scrittaLogo.scena = string.Empty;
		AudioListener.volume = 1f;
		Motore.uscito = false;
		typeof(banner).GetField("fattoPrimaVolta", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		Gioco.Avvia();
	}

	string Fai(params string[] comandi) {
		int inizio = uscita.ToString().Length;
		foreach (string c in comandi) {
			Gioco.Comando(c);
		}
		return uscita.ToString().Substring(inizio);
	}

	static GameObject Trova(string nome) => GameObject.Find(nome);

	void AlMenu() {
		Avvia();
		Fai("wait 7");
	}

	void InGioco() {
		AlMenu();
		Fai("click play", "wait 2");
	}

	/// <summary>Waits for the hole to be over the ball (or far from it), then throws.</summary>
	void Lancia(bool centra) {
		for (int i = 0; i < 2000; i++) {
			float dx = Mathf.Abs(GameObject.FindGameObjectsWithTag("ostacolo").Last().transform.position.x - Trova("giocatore").transform.position.x);
			if (centra ? dx < 0.1f : dx > 1.6f) {
				Fai("tap", "wait 2");
				return;
			}
			Motore.Passo();
		}
		throw new Exception("the block never came");
	}

	static int Punti() => gestionePunti.istanza.getPunteggio();
	static int Pref(string chiave) => PlayerPrefs.GetInt(chiave);

	[Fact]
	public void LaPrimaPartenzaMostraLAvvisoPoiIlMenu() {
		Avvia();
		Assert.Contains("This game uses the Play Games Service", Fai("wait 1", "look"));
		Assert.DoesNotContain("scene: menu", Fai("wait 3"));
		Assert.Contains("scene: menu", Fai("wait 2"));
		Avvia();
		Assert.DoesNotContain("avviso", Fai("wait 0.5", "look"));
		Assert.Contains("scene: menu", Fai("wait 1"));

		cartella = Directory.CreateTempSubdirectory().FullName;
		Environment.SetEnvironmentVariable("LANG", "it_IT.UTF-8");
		Avvia();
		Assert.Contains("Questo gioco usa il servizio Play Games", Fai("wait 1", "look"));
	}

	[Fact]
	public void UnLancioNelBucoSegnaEPortaIlBloccoSeguente() {
		InGioco();
		Fai("wait 1");
		GameObject primo = GameObject.FindGameObjectsWithTag("ostacolo").Single();
		Lancia(true);
		Assert.Equal(1, Punti());
		Assert.Contains("sound: record", uscita.ToString());
		Assert.True(gestionePunti.istanza.fuochiArtificio1.isPlaying);
		Assert.Equal(0.2f, gestionePunti.istanza.stellina.fillAmount, 2);
		ostacolo secondo = GameObject.FindGameObjectsWithTag("ostacolo").Last().GetComponent<ostacolo>();
		Assert.Equal("2", secondo.GetComponentInChildren<TextMesh>().text);
		Assert.InRange(secondo.velocita, 0.8f, 1.0f);
		Assert.Equal(-1, secondo.direzione);
		Assert.False(secondo.alterna);
		Assert.InRange(Trova("giocatore").transform.position.y, -3.3f, -3.1f);

		Lancia(true);
		Assert.Equal(2, Punti());
		Assert.Contains("sound: punto", uscita.ToString());
		Assert.Equal("3", GameObject.FindGameObjectsWithTag("ostacolo").Last().GetComponentInChildren<TextMesh>().text);
		Fai("wait 1");
		Assert.False(primo.activeInHierarchy);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("ostacolo").Length);
	}

	[Fact]
	public void UnLancioFuoriDalBucoFinisceIlGiro() {
		InGioco();
		Fai("wait 1");
		Lancia(true);
		Lancia(false);
		string detto = uscita.ToString();
		Assert.Contains("sound: schianto", detto);
		Assert.Contains("Play Games: score 1 sent to YOUR_LEADERBOARD_ID", detto);
		Assert.Contains("ad: InterstitialAd", detto);
		Assert.False(Trova("giocatore").GetComponent<SpriteRenderer>().enabled);
		Assert.Equal("1", Trova("risultati").GetComponentInChildren<TextMesh>().text);
		Assert.Equal(1f, Trova("risultati").transform.position.y, 0);
		Assert.NotNull(Trova("store"));
		Assert.True(GameObject.FindGameObjectsWithTag("ostacolo").All(b => b.transform.position.y < -5f));
		Assert.Equal(1, Pref("migliorPunteggio"));
		Assert.Equal(0, Pref("totaleStelline"));
	}

	[Fact]
	public void IlTastoIndietroFinisceIlGiroSoloDopoUnLancio() {
		InGioco();
		Fai("wait 1", "back", "wait 1");
		Assert.Null(Trova("risultati"));
		Lancia(true);
		Fai("back", "wait 1");
		Assert.Equal("1", Trova("risultati").GetComponentInChildren<TextMesh>().text);
	}
}
