// The host's part: the four scenes that the Unity editor would hold, built in code with the game's
// own scripts and their fields set. Art is a blank placeholder (a named sprite); the music tracks
// carry a plain generated beat, the other sounds are silent.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder here runs inside Motore.Carica while it is still building, so AddComponent and
/// SetActive wake nothing yet: every field set below is in place before the scene's first Awake.
/// </summary>
public static class Scene {

	/// <summary>The store panel of the livello scene built last, for the store commands.</summary>
	public static gestoreStore negozio;

	/// <summary>
	/// Must run before the first Motore.Carica, which looks up its builder by the scene's name.
	/// </summary>
	public static void Registra() {
		Motore.Scena("logo", () => {
			GameObject avviso = Oggetto("avviso", 0f, 0f, null);
			primavolta p = avviso.AddComponent<primavolta>();
			p.playgms = Testo("playgames", 0f, 1f, avviso, "Questo gioco usa il servizio Play Games di Google per salvare il tuo punteggio in una classifica mondiale. Se non hai l'app sul telefono, potrai giocare premendo \"annulla\" quando ti viene chiesto.");
			p.cuffie = Testo("cuffie", 0f, -1f, avviso, "Usa gli auricolari per giocare al meglio");
			// Only the logo scene hands the warning to scrittaLogo; the intermezzo and menu scenes
			// pass null.
			Logo(avviso);
		});
		Motore.Scena("intermezzo", () => Logo(null));
		Motore.Scena("menu", Menu);
		Motore.Scena("livello", Livello);
	}

	static void Menu() {
		Logo(null);
		AudioSource musica = Oggetto("musica menu", 0f, 0f, null, typeof(AudioSource)).GetComponent<AudioSource>();
		// A two-beat clip, looped, so its output data keeps repeating a beat while the menu is
		// open.
		musica.clip = Clip("menu", 2);
		musica.loop = true;
		musica.Play();
		ruotabackground migliore = Oggetto("migliore", 0f, 10f, null, typeof(ruotabackground)).GetComponent<ruotabackground>();
		migliore.menu = true;
		migliore.musica = musica;
		migliore.sogliaBeat = 0.3f;
		migliore.effettoSotto = Oggetto("effetto", 0f, -1f, null);
		Oggetto("punteggio migliore", 0f, 10f, migliore.gameObject, typeof(TextMesh), typeof(nonRuotare)).GetComponent<TextMesh>().text = "0";
		GameObject pulsanti = Oggetto("pulsanti", 0f, 0f, null);
		// The ball keeps the Animation defaults: it plays once by itself, for one second.
		Oggetto("palla", 0f, -3f, null, typeof(Animation)).AddComponent<chiamaLaPalla>().mostraResto = pulsanti;
		Pulsante("play", 0f, -2f, pulsanti).play = true;
		Pulsante("classifica", -1.5f, -3.5f, pulsanti).classifica = true;
		pulsanti m = Pulsante("musica", 0f, -3.5f, pulsanti);
		m.musica = true;
		m.accesa = Immagine("accesa");
		m.spenta = Immagine("spenta");
		m.GetComponent<SpriteRenderer>().sprite = m.accesa;
		Pulsante("esci", 1.5f, -3.5f, pulsanti).esci = true;
		Oggetto("banner", 0f, 5f, null, typeof(banner)).GetComponent<banner>().unitID = "menu-banner";
	}

	static void Livello() {
		// gestionePunti first, so that its Awake hides the results before they wake.
		gestionePunti gp = Oggetto("gestione", 0f, 0f, null, typeof(gestionePunti)).GetComponent<gestionePunti>();
		// The tag is copied to every copy of this block.
		GameObject blocco = Oggetto("blocco", 0f, 0f, null, typeof(SpriteRenderer), typeof(ostacolo));
		blocco.tag = "ostacolo";
		blocco.GetComponent<SpriteRenderer>().sprite = Immagine("blocco");
		// The hole is a 1 by 0.4 box centred on the block. With the ball's radius of 0.25 and the
		// centres vertically aligned 0.44 apart, dy = 0.44 - 0.2 = 0.24 < 0.25, so a contact
		// begins.
		Oggetto("buco", 0f, 0f, blocco, typeof(BoxCollider2D), typeof(buco)).GetComponent<BoxCollider2D>().size = new Vector2(1f, 0.4f);
		Oggetto("numero", 0f, 0.5f, blocco, typeof(TextMesh));
		// Taken out of the scene as a prefab, so this block's own ostacolo never runs; it is kept
		// only in prefabBlocco.
		Motore.Prefab(blocco);
		gp.prefabBlocco = blocco;
		GameObject palla = Oggetto("giocatore", 0f, -6f, null, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(TrailRenderer), typeof(AudioSource));
		palla.GetComponent<SpriteRenderer>().sprite = Immagine("palla");
		palla.GetComponent<CircleCollider2D>().radius = 0.25f;
		palla.GetComponent<AudioSource>().clip = Clip("lancio", 0);
		giocatore g = palla.AddComponent<giocatore>();
		// The markers are children of the ball, two units to each side, so they follow it;
		// ostacolo turns the block back at their x.
		g.segnapostoDestra = Oggetto("segnapostoDestra", 2f, -6f, palla);
		g.segnapostoSinistra = Oggetto("segnapostoSinistra", -2f, -6f, palla);
		g.effettosciax = Oggetto("scia", 0f, -6f, palla);
		gp.giocatoro = palla;
		gp.esplosioneGiocatoro = Oggetto("esplosione", 0f, -3f, null);
		gp.fuochiArtificio1 = Oggetto("fuochi1", 0f, 0f, null, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		gp.fuochiArtificio2 = Oggetto("fuochi2", 0f, 0f, null, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		gp.effetti = Oggetto("effetti", 0f, 0f, null, typeof(AudioSource)).GetComponent<AudioSource>();
		gp.mus = Oggetto("musica", 0f, 0f, null, typeof(AudioSource), typeof(colorecornice)).GetComponent<AudioSource>();
		gp.mus.loop = true;
		gp.mus.GetComponent<colorecornice>().musica = gp.mus;
		// As many tracks and thresholds as the store sells.
		gp.musicheBg = Enumerable.Range(0, 11).Select(i => Clip("traccia" + i, 2 + i % 3)).ToArray();
		gp.soglieAssociate = Enumerable.Repeat(0.3f, 11).ToArray();
		gp.effettoscore = Clip("punto", 0);
		gp.muori = Clip("schianto", 0);
		gp.new_highscore = Clip("record", 0);
		gp.highscore = Oggetto("nuovo record", 0f, 2.5f, null, typeof(RectTransform), typeof(Text), typeof(ingrandisciScritta));
		gp.highscore.GetComponent<Text>().text = "New best!";
		GameObject stella = Oggetto("stella", -2f, 4.3f, null, typeof(growstella));
		gp.stellina = Oggetto("barra stella", -2f, 4.3f, stella, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
		gp.quantestelle = Testo("stelle", -1.4f, 4.3f, null, "0");

		// Its children follow its active state, since activeInHierarchy walks up the parent chain.
		GameObject risultati = Oggetto("risultati", 0f, 0f, null, typeof(ruotabackground));
		gp.bgGameOver = risultati;
		Oggetto("punteggio", 0f, 0f, risultati, typeof(TextMesh), typeof(nonRuotare));
		gp.testofinalestella = Testo("stelle finali", 0f, -0.8f, risultati, string.Empty);
		gp.testofinalestella.gameObject.AddComponent<growstella>();
		gp.testofinalestella.transform.localScale = Vector3.zero;
		Pulsante("replay", -1.5f, -2f, risultati).replay = true;
		Pulsante("indietro", 0f, -2f, risultati).indietro = true;
		Pulsante("share", 1.5f, -2f, risultati).share = true;

		GameObject bgStore = Oggetto("negozio", 0f, 0f, null, typeof(AudioSource), typeof(gestoreStore));
		pulsanti store = Pulsante("store", 0f, 0f, null);
		store.musicStore = true;
		store.bgStore = bgStore;
		risultati.GetComponent<ruotabackground>().pulsStore = store.gameObject;
		// Replaced each time a livello scene is built.
		negozio = bgStore.GetComponent<gestoreStore>();
		negozio.audios = bgStore.GetComponent<AudioSource>();
		negozio.perBuzz = Oggetto("buzz", 0f, 0f, bgStore, typeof(AudioSource)).GetComponent<AudioSource>();
		negozio.buzz = Clip("buzz", 0);
		negozio.quantidiam = Testo("diamanti", 0f, 4f, bgStore, string.Empty);
		Animation scossa = negozio.quantidiam.gameObject.AddComponent<Animation>();
		// Off by default and 0.5 s long, so it plays only when Play is called.
		scossa.playAutomatically = false;
		scossa.length = 0.5f;
		negozio.pallagirante = risultati;
		negozio.pulsStore = store.gameObject;
		// One price per track, 11 in all, matching the 11 clips and thresholds above and the track
		// range that Gioco accepts.
		int[] prezzi = { 0, 0, 10, 10, 15, 5, 10, 5, 15, 15, 20 };
		// Rows step down by 0.6 from y 3, so track 10 sits at 3 - 6 = -3.
		negozio.testiPulsanti = prezzi.Select((prezzo, i) => Testo("traccia " + i, 0f, 3f - i * 0.6f, bgStore, "x " + prezzo)).ToArray();
		negozio.spuntePulsanti = prezzi.Select((prezzo, i) => Oggetto("spunta " + i, 1f, 3f - i * 0.6f, bgStore)).ToArray();
		foreach (GameObject spunta in negozio.spuntePulsanti) {
			spunta.SetActive(false);
		}
		// Built inactive: after building, Motore wakes only active objects, so the store's
		// behaviours get Awake the first time SetActive(true) is called.
		bgStore.SetActive(false);
	}

	static void Logo(GameObject avviso) {
		Oggetto("logo", 0f, 0f, null, typeof(SpriteRenderer), typeof(scrittaLogo)).GetComponent<scrittaLogo>().canvs = avviso;
	}

	/// <summary>
	/// The position is set before the parent, and setting the parent keeps the world position, so x
	/// and y are world coordinates. For example, segnapostoDestra at (2, -6) under the ball at (0,
	/// -6) gets a local position of (2, 0).
	/// </summary>
	static GameObject Oggetto(string nome, float x, float y, GameObject genitore, params Type[] tipi) {
		GameObject g = new GameObject(nome, tipi);
		g.transform.position = new Vector3(x, y, 0f);
		g.transform.parent = genitore?.transform;
		return g;
	}

	static Text Testo(string nome, float x, float y, GameObject genitore, string testo) {
		Text t = Oggetto(nome, x, y, genitore, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
		t.text = testo;
		return t;
	}

	/// <summary>
	/// The sprite takes the button's name, and that name is what the screen listing prints.
	/// </summary>
	static pulsanti Pulsante(string nome, float x, float y, GameObject genitore) {
		GameObject g = Oggetto(nome, x, y, genitore, typeof(SpriteRenderer));
		g.GetComponent<SpriteRenderer>().sprite = Immagine(nome);
		return g.AddComponent<pulsanti>();
	}

	static Sprite Immagine(string nome) => new Sprite { name = nome };

	/// <summary>One second at 8000 Hz: silent, or a square wave of amplitude 0.5 for the first half of each beat.</summary>
	static AudioClip Clip(string nome, int battiti) {
		float[] campioni = new float[8000];
		for (int i = 0; battiti > 0 && i < campioni.Length; i++) {
			campioni[i] = i % (8000 / battiti) < 4000 / battiti ? (i % 2 == 0 ? 0.5f : -0.5f) : 0f;
		}
		// 8000 mono samples at 8000 Hz make one second; looped tracks repeat it.
		AudioClip c = AudioClip.Create(nome, campioni.Length, 1, 8000, false);
		c.SetData(campioni, 0);
		return c;
	}
}
