// Stand-in for the Unity engine (not Unity): the frame loop that runs the scripts in Unity's order,
// and the few calls the host part in example/ needs: register a scene builder, step a frame, give
// a tap, a click or a key, and read the screen. Nothing is rendered: what the phone would show is
// printed as a line.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine {

	public static class Motore {
		internal class Invito {
			internal MonoBehaviour chi;
			internal string metodo;
			internal double quando;
			internal float ogni;
		}

		internal static List<GameObject> mondo = new List<GameObject>();
		internal static List<Coroutine> coroutine = new List<Coroutine>();
		internal static List<Invito> inviti = new List<Invito>();
		internal static Dictionary<GameObject, double> daDistruggere = new Dictionary<GameObject, double>();
		internal static string scena, prossima;
		internal static AsyncOperation asincrona;
		internal static Camera camera;
		internal static bool tocco;
		internal static HashSet<KeyCode> tasti = new HashSet<KeyCode>();
		static bool costruendo;
		static string clic;
		static long frame;
		static List<Action> alProssimo = new List<Action>();
		static HashSet<(Collider2D, Collider2D)> contatti = new HashSet<(Collider2D, Collider2D)>();
		static Dictionary<string, Action> costruttori = new Dictionary<string, Action>();
		static Dictionary<(Type, string), MethodInfo> metodi = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>True once Application.Quit has been called.</summary>
		public static bool uscito;

		public static void Scena(string nome, Action costruisci) => costruttori[nome] = costruisci;

		public static void Mostra(string riga) => Console.WriteLine(riga);

		public static void Tocca() => tocco = true;

		public static void Tasto(KeyCode tasto) => tasti.Add(tasto);

		public static void Clicca(string nome) => clic = nome;

		public static void AlProssimoFrame(Action azione) => alProssimo.Add(azione);

		/// <summary>Takes an object and its children out of the scene: a prefab, whose own scripts never run.</summary>
		public static void Prefab(GameObject g) => Togli(g, false);

		/// <summary>Swaps the whole scene for the named one: its builder makes the objects and sets their fields, then Awake runs.</summary>
		public static void Carica(string nome) {
			foreach (GameObject g in mondo.Where(g => g.transform.parent == null).ToArray()) {
				Togli(g, true);
			}
			coroutine.Clear();
			inviti.Clear();
			daDistruggere.Clear();
			contatti.Clear();
			asincrona = null;
			prossima = null;
			scena = nome;
			Mostra("scene: " + nome);
			costruendo = true;
			camera = new GameObject("Main Camera", typeof(Camera)).GetComponent<Camera>();
			camera.transform.position = new Vector3(0f, 0f, -10f);
			costruttori[nome]();
			costruendo = false;
			foreach (GameObject g in mondo.Where(g => g.transform.parent == null).ToArray()) {
				Sveglia(g);
			}
		}

		/// <summary>One frame of 1/60 s, in Unity's order.</summary>
		public static void Passo() {
			frame++;
			Time.tempo += Time.deltaTime;
			Action[] azioni = alProssimo.ToArray();
			alProssimo.Clear();
			foreach (Action a in azioni) {
				a();
			}
			foreach (AudioSource a in Attivi<AudioSource>()) {
				a.Avanza();
			}
			foreach (Animation a in Attivi<Animation>()) {
				a.tempo += Time.deltaTime;
			}
			Fase("Start");
			Contatti();
			if (clic != null) {
				GameObject g = GameObject.Find(clic);
				if (g == null) {
					Mostra("nothing to click: " + clic);
				} else {
					Manda(g, "OnMouseDown");
				}
			}
			Fase("Update");
			foreach (Coroutine c in coroutine.ToArray()) {
				if (!c.fineFrame && frame >= c.dalFrame && Time.tempo >= c.quando - 1e-6) {
					Avanza(c);
				}
			}
			foreach (Invito i in inviti.ToArray()) {
				while (inviti.Contains(i) && Time.tempo >= i.quando - 1e-6) {
					if (i.chi.gameObject.distrutto || i.ogni <= 0f) {
						inviti.Remove(i);
					} else {
						i.quando += i.ogni;
					}
					if (i.chi.gameObject.distrutto) {
						break;
					}
					Chiama(i.chi, i.metodo);
				}
			}
			Fase("LateUpdate");
			Fase("OnGUI");
			foreach (Coroutine c in coroutine.ToArray()) {
				if (c.fineFrame) {
					Avanza(c);
				}
			}
			foreach (GameObject g in daDistruggere.Where(d => d.Value <= Time.tempo + 1e-6).Select(d => d.Key).ToArray()) {
				daDistruggere.Remove(g);
				g.transform.parent = null;
				Togli(g, true);
			}
			if (asincrona != null) {
				// The load reaches 0.9 and waits there until activation is allowed.
				asincrona.progress = Math.Min(0.9f, asincrona.progress + 0.3f);
				if (asincrona.allowSceneActivation && asincrona.progress >= 0.9f) {
					prossima = asincrona.scena;
				}
			}
			tocco = false;
			tasti.Clear();
			clic = null;
			if (prossima != null) {
				Carica(prossima);
			}
		}

		/// <summary>The scene's name, then each active object: name, x, y, and its text, fill or sprite.</summary>
		public static string Schermo() {
			StringBuilder s = new StringBuilder(scena + "\n");
			foreach (GameObject g in mondo.Where(g => g.activeInHierarchy)) {
				Vector3 p = g.transform.position;
				s.Append(FormattableString.Invariant($"{g.name} ({p.x:0.00}, {p.y:0.00})"));
				string testo = g.GetComponent<TextMesh>()?.text ?? g.GetComponent<UI.Text>()?.text;
				if (!string.IsNullOrEmpty(testo)) {
					s.Append(" \"" + testo.Replace("\n", " ") + "\"");
				}
				UI.Image immagine = g.GetComponent<UI.Image>();
				if (immagine != null) {
					s.Append(FormattableString.Invariant($" fill {immagine.fillAmount:0.00}"));
				}
				SpriteRenderer sr = g.GetComponent<SpriteRenderer>();
				if (sr != null && sr.enabled && sr.sprite != null) {
					s.Append(" sprite " + sr.sprite.name);
				}
				s.Append('\n');
			}
			return s.ToString();
		}

		internal static MethodInfo Metodo(Type tipo, string nome) {
			if (!metodi.TryGetValue((tipo, nome), out MethodInfo m)) {
				metodi[(tipo, nome)] = m = tipo.GetMethod(nome, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			return m;
		}

		static void Chiama(MonoBehaviour b, string metodo, params object[] argomenti) {
			Metodo(b.GetType(), metodo)?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, argomenti.Length == 0 ? null : argomenti, null);
		}

		static void Manda(GameObject g, string metodo, params object[] argomenti) {
			foreach (MonoBehaviour b in g.componenti.OfType<MonoBehaviour>().ToArray()) {
				Chiama(b, metodo, argomenti);
			}
		}

		static T[] Attivi<T>() where T : Behaviour {
			return mondo.Where(g => g.activeInHierarchy).SelectMany(g => g.componenti.OfType<T>()).Where(c => c.enabled).ToArray();
		}

		/// <summary>Start before a behaviour's first Update; each message only to enabled behaviours of active objects.</summary>
		static void Fase(string metodo) {
			bool inizio = metodo == "Start";
			foreach (MonoBehaviour b in Attivi<MonoBehaviour>()) {
				if (!b.sveglio || !b.enabled || !b.gameObject.activeInHierarchy || b.avviato == inizio) {
					continue;
				}
				b.avviato = true;
				Chiama(b, metodo);
			}
		}

		/// <summary>Awake, once, for each behaviour of an object that is (or becomes) active, then for its children.</summary>
		internal static void Sveglia(GameObject g) {
			if (costruendo || !g.inScena || !g.activeInHierarchy) {
				return;
			}
			foreach (MonoBehaviour b in g.componenti.OfType<MonoBehaviour>().Where(b => !b.sveglio).ToArray()) {
				b.sveglio = true;
				Chiama(b, "Awake");
			}
			foreach (Transform figlio in g.transform.figli.ToArray()) {
				Sveglia(figlio.gameObject);
			}
		}

		internal static GameObject Copia(GameObject originale, Transform genitore) {
			GameObject copia = new GameObject(originale.name) { tag = originale.tag, attivo = originale.attivo };
			copia.transform.parent = genitore;
			copia.transform.localPosition = originale.transform.localPosition;
			copia.transform.localScale = originale.transform.localScale;
			copia.transform.rotation = originale.transform.rotation;
			foreach (Component c in originale.componenti.Where(c => !(c is Transform))) {
				Component nuovo = c.Clona();
				nuovo.gameObject = copia;
				copia.componenti.Add(nuovo);
			}
			foreach (Transform figlio in originale.transform.figli) {
				Copia(figlio.gameObject, copia.transform);
			}
			return copia;
		}

		static void Togli(GameObject g, bool distruggi) {
			g.inScena = false;
			g.distrutto = distruggi;
			mondo.Remove(g);
			foreach (MonoBehaviour b in g.componenti.OfType<MonoBehaviour>().Where(b => distruggi && b.sveglio).ToArray()) {
				Chiama(b, "OnDestroy");
			}
			foreach (Transform figlio in g.transform.figli) {
				Togli(figlio.gameObject, distruggi);
			}
		}

		internal static void Avanza(Coroutine c) {
			if (c.chi.gameObject.distrutto || !c.chi.gameObject.activeInHierarchy || !c.passi.MoveNext()) {
				coroutine.Remove(c);
				return;
			}
			c.fineFrame = c.passi.Current is WaitForEndOfFrame;
			c.dalFrame = frame + 1;
			c.quando = c.passi.Current is WaitForSeconds w ? Time.tempo + w.secondi : 0;
		}

		/// <summary>OnTriggerEnter2D on both objects when an enabled circle and box begin to overlap, scale applied.</summary>
		static void Contatti() {
			HashSet<(Collider2D, Collider2D)> ora = new HashSet<(Collider2D, Collider2D)>();
			foreach (CircleCollider2D c in Attivi<CircleCollider2D>()) {
				foreach (BoxCollider2D b in Attivi<BoxCollider2D>()) {
					Vector3 p = c.transform.position, q = b.transform.position, sc = c.transform.lossyScale, sb = b.transform.lossyScale;
					float r = c.radius * Math.Max(Math.Abs(sc.x), Math.Abs(sc.y));
					float dx = Math.Max(Math.Abs(p.x - q.x) - b.size.x * Math.Abs(sb.x) / 2f, 0f);
					float dy = Math.Max(Math.Abs(p.y - q.y) - b.size.y * Math.Abs(sb.y) / 2f, 0f);
					if (dx * dx + dy * dy < r * r) {
						ora.Add((c, b));
						if (!contatti.Contains((c, b))) {
							Manda(c.gameObject, "OnTriggerEnter2D", b);
							Manda(b.gameObject, "OnTriggerEnter2D", c);
						}
					}
				}
			}
			contatti = ora;
		}
	}
}
