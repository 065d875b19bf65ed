// What the game does, driven as a player would: the typed commands of the start, on the scenes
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
	/// <summary>
	/// A new empty folder for each test keeps one test's saved values out of the others; a test
	/// that needs a second first start swaps in another folder, as the first test does.
	/// </summary>
	string cartella = Directory.CreateTempSubdirectory().FullName;

	public Giochi() {
		// The engine's printed lines (scene changes, sounds, ads, quit) land here, and the asserts
		// read them back.
		Console.SetOut(uscita);
		// The stub takes the language from LANG, so texts are English until a test sets it
		// otherwise.
		Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
	}

	/// <summary>A new run of the program on the same phone: the game's statics as a new process has them.</summary>
	void Avvia() {
		// The PlayerPrefs stub reloads from disk only when this path changes, so a restart in the
		// same folder keeps the values already in memory.
		Environment.SetEnvironmentVariable("GAME_DATA", cartella);
		scrittaLogo.scena = string.Empty;
		AudioListener.volume = 1f;
		Motore.uscito = false;
		// The private static flag of banner goes back to false, as a new process would have it; if
		// the field is renamed, GetField gives null and this call throws.
		typeof(banner).GetField("fattoPrimaVolta", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		Gioco.Avvia();
	}

	string Fai(params string[] comandi) {
		// Output is only appended, so its length before the commands marks where their text
		// starts, and the result holds just what they printed.
		int inizio = uscita.ToString().Length;
		foreach (string c in comandi) {
			Gioco.Comando(c);
		}
		return uscita.ToString().Substring(inizio);
	}

	static GameObject Trova(string nome) => GameObject.Find(nome);

	/// <summary>A phone that has seen the notice, with these saved values.</summary>
	void Salvati(string chiave, int valore) {
		Environment.SetEnvironmentVariable("GAME_DATA", cartella);
		PlayerPrefs.SetInt("fattoprimavolta", 0);
		PlayerPrefs.SetInt(chiave, valore);
		PlayerPrefs.Save();
	}

	/// <summary>The lowest and highest a value reaches over a second of game time.</summary>
	static (float, float) Escursione(Func<float> valore) {
		float min = float.MaxValue, max = float.MinValue;
		// Sixty steps make one second because the stub's deltaTime is a fixed 1/60; the value is
		// read after each step.
		for (int i = 0; i < 60; i++) {
			Motore.Passo();
			min = Math.Min(min, valore());
			max = Math.Max(max, valore());
		}
		return (min, max);
	}

	void AlMenu() {
		Avvia();
		// On a first start the menu comes between four and six seconds in (see the first test), so
		// seven seconds reaches it.
		Fai("wait 7");
	}

	void InGioco() {
		AlMenu();
		// Play passes the intermezzo and reaches the level within 1.2 seconds, as the intermezzo
		// test checks, so two seconds are enough.
		Fai("click play", "wait 2");
	}

	/// <summary>Waits for the hole to be over the ball (or far from it), then throws.</summary>
	void Lancia(bool centra) {
		// At most 2000 frames, about 33 seconds, for the last tagged block to come within 0.1 of
		// the ball's x (a hit) or more than 1.6 from it (a miss).
		for (int i = 0; i < 2000; i++) {
			float dx = Math.Abs(GameObject.FindGameObjectsWithTag("ostacolo").Last().transform.position.x - Trova("giocatore").transform.position.x);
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
		// A second start in the same folder skips the notice: nothing named avviso at half a
		// second, and the menu by one and a half.
		Avvia();
		Assert.DoesNotContain("avviso", Fai("wait 0.5", "look"));
		Assert.Contains("scene: menu", Fai("wait 1"));

		// A new folder with an Italian LANG gives another first start, so the notice comes back in
		// Italian.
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
		// One point fills a fifth of the star bar, compared to two decimals; in the five-point
		// test the fifth point leaves it empty again.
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
		// Compared to zero decimals, so any y that rounds to 1 passes.
		Assert.Equal(1f, Trova("risultati").transform.position.y, 0);
		Assert.NotNull(Trova("store"));
		Assert.True(GameObject.FindGameObjectsWithTag("ostacolo").All(b => b.transform.position.y < -5f));
		Assert.Equal(1, Pref("migliorPunteggio"));
		Assert.Equal(0, Pref("totaleStelline"));
	}

	[Fact]
	public void IlTastoIndietroFinisceIlGiroSoloDopoUnLancio() {
		InGioco();
		// A back press before any throw leaves the round going; after one throw it ends it.
		Fai("wait 1", "back", "wait 1");
		Assert.Null(Trova("risultati"));
		Lancia(true);
		Fai("back", "wait 1");
		Assert.Equal("1", Trova("risultati").GetComponentInChildren<TextMesh>().text);
	}

	[Fact]
	public void IlMenuMostraIlRecordGiraEPulsaConLaMusica() {
		Salvati("migliorPunteggio", 7);
		Avvia();
		Fai("wait 1");
		// Salvati marks the notice as seen, so this start skips it; the play button is still
		// missing at one second and present by three.
		Assert.Null(Trova("play"));
		Fai("wait 2");
		Transform pannello = Trova("migliore").transform;
		Assert.Equal("7", Trova("punteggio migliore").GetComponent<TextMesh>().text);
		Assert.Equal(1f, pannello.position.y, 0);
		Assert.NotNull(Trova("play"));
		float giro = pannello.rotation.gradiZ;
		(float piccolo, float grande) = Escursione(() => pannello.localScale.x);
		// The panel's scale swings by 0.005 to 0.034 over a second, and its z turn differs
		// afterwards.
		Assert.InRange(grande - piccolo, 0.005f, 0.034f);
		Assert.NotEqual(giro, pannello.rotation.gradiZ);
		Motore.Carica("menu");
		// Loading the menu again adds no banner: exactly one BannerView line in all the output.
		Assert.Single(uscita.ToString().Split('\n'), r => r.StartsWith("ad: BannerView"));
	}

	[Fact]
	public void UnBannerCheNonSiCaricaRiprovaUnaVoltaSola() {
		Avvia();
		// An empty unitID makes the load fail; two failure lines mean the first try plus one
		// retry.
		Motore.Scena("prova", () => new GameObject("banner", typeof(banner)).GetComponent<banner>().unitID = string.Empty);
		Motore.Carica("prova");
		Assert.Equal(2, Fai("wait 1").Split('\n').Count(r => r == "ad: BannerView failed to load"));
	}

	[Fact]
	public void IlPulsanteMusicaSpegneERicordaLAudio() {
		AlMenu();
		Fai("click musica");
		Assert.Equal(0f, AudioListener.volume);
		Avvia();
		// The muted state survives a restart: the musica button shows its spenta sprite and the
		// volume stays 0.
		Assert.Contains("musica (0.00, -3.50) sprite spenta", Fai("wait 3", "look"));
		Assert.Equal(0f, AudioListener.volume);
		Assert.Contains("sprite accesa", Fai("click musica", "look"));
		Assert.Equal(1f, AudioListener.volume);
	}

	[Fact]
	public void PlayPassaPerLIntermezzoEArrivaAlLivello() {
		AlMenu();
		Assert.Contains("scene: intermezzo", Fai("click play"));
		float y = Trova("logo").transform.position.y;
		Assert.DoesNotContain("scene: livello", Fai("wait 0.7"));
		// During the intermezzo the logo moves down, and the level comes between 0.7 and 1.2
		// seconds after play.
		Assert.True(Trova("logo").transform.position.y < y);
		Assert.Contains("scene: livello", Fai("wait 0.5"));
	}

	[Fact]
	public void OgniCinquePuntiUnaStellaCheValeCinquePunti() {
		InGioco();
		Fai("wait 1");
		for (int i = 0; i < 5; i++) {
			Lancia(true);
		}
		Assert.Equal("1", Trova("stelle").GetComponent<Text>().text);
		Assert.Equal(0f, gestionePunti.istanza.stellina.fillAmount);
		// One record sound over five points; in the first test the second point plays punto
		// instead.
		Assert.Single(uscita.ToString().Split('\n'), r => r == "sound: record");
		Lancia(false);
		// Five hits give 5 points and one star, and the result counts the star as 5 more: 5 + 5 =
		// 10.
		Assert.Equal("10", Trova("risultati").GetComponentInChildren<TextMesh>().text);
		Assert.Equal(" = 5 points!", Trova("stelle finali").GetComponent<Text>().text);
		Assert.Equal(1, Pref("totaleStelline"));
		Assert.Equal(10, Pref("migliorPunteggio"));
	}

	[Fact]
	public void IPulsantiDeiRisultatiCondividonoRigiocanoETornanoAlMenu() {
		InGioco();
		Fai("wait 1");
		Lancia(false);
		string condivisione = Fai("click share");
		string file = Directory.GetFiles(cartella, "*.png").Single();
		// Other apps read the picture through the FileProvider, not from a file:// path.
		Assert.Contains("addFlags=1 | EXTRA_STREAM=content://" + Application.identifier + ".fileprovider/" + Path.GetFileName(file), condivisione);
		Assert.Contains("EXTRA_TEXT=Just realized a score of 0", condivisione);
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(file).Take(4));
		Assert.Contains("scene: livello", Fai("click replay"));
		Fai("wait 1");
		Lancia(false);
		Assert.Contains("scene: intermezzo", Fai("click indietro"));
		Assert.Contains("scene: menu", Fai("wait 2"));
	}

	[Fact]
	public void IlPulsanteClassificaMostraLaClassifica() {
		AlMenu();
		Assert.Contains("Play Games leaderboard LEADERBOARD_ID", Fai("click classifica"));
	}

	[Fact]
	public void IlPulsanteEsciChiudeIlGioco() {
		AlMenu();
		Assert.Contains("quit", Fai("click esci"));
		Assert.True(Motore.uscito);
	}

	[Fact]
	public void IlNegozioVendeLeTracceConLeStelle() {
		Salvati("totaleStelline", 12);
		Avvia();
		Fai("wait 3", "click play", "wait 3");
		Lancia(false);
		Fai("click store");
		Assert.Null(Trova("risultati"));
		Assert.Contains("diamanti (0.00, 4.00) \"x 12\"", Fai("look"));
		Assert.Contains("traccia 1 (0.00, 2.40) \"Set\"", Fai("look"));
		// With 12 stars track 4 can't be bought: a buzz, the diamond count shakes, nothing is
		// unlocked or spent.
		Assert.Contains("sound: buzz", Fai("store buy 4"));
		Assert.True(Trova("diamanti").GetComponent<Animation>().isPlaying);
		Assert.False(PlayerPrefs.HasKey("sbloccata4"));
		Assert.Equal(12, Pref("totaleStelline"));
		Assert.Contains("sound: traccia2", Fai("store buy 2"));
		// Track 2 costs 10 stars here, leaving 12 - 10 = 2, and becomes the current music.
		Assert.Equal(2, Pref("totaleStelline"));
		Assert.Equal(2, Pref("musicaAttuale"));
		Assert.NotNull(Trova("spunta 2"));
		Assert.Contains("sound: traccia3", Fai("store play 3"));
		// Choosing track 1 makes it the current music, and closing the store brings the results
		// back, so replay plays traccia1.
		Fai("store buy 1", "store close");
		Assert.Equal(1, Pref("musicaAttuale"));
		Assert.NotNull(Trova("risultati"));
		Assert.Contains("sound: traccia1", Fai("click replay"));
	}

	[Fact]
	public void LaCorniceSegueLaMusicaEIRisultatiPulsano() {
		InGioco();
		(float piano, float forte) = Escursione(() => colorecornice.volume);
		// Within a second the frame's volume falls below soglia and reaches or passes it.
		Assert.True(piano < colorecornice.soglia && forte >= colorecornice.soglia);
		Lancia(false);
		Fai("wait 3");
		Transform risultati = Trova("risultati").transform;
		(float piccolo, float grande) = Escursione(() => risultati.localScale.x);
		Assert.InRange(grande - piccolo, 0.005f, 0.034f);
	}
}
