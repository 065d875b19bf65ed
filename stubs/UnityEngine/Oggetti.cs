// Stand-in for the Unity engine (not Unity): objects, components, behaviours and transforms, run by
// Motore as Unity runs them; only the members that src/ and the host part call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool distrutto;

		/// <summary>A running copy of a prefab, its children and their components; Awake runs now.</summary>
		public static T Instantiate<T>(T originale) where T : Object {
			// Only a GameObject can be copied here, and any other type fails the cast; Unity also
			// clones a component together with its object and adds "(Clone)" to the copy's name.
			GameObject copia = Motore.Copia((GameObject)(Object)originale, null);
			Motore.Sveglia(copia);
			return (T)(Object)copia;
		}

		/// <summary>
		/// Only a GameObject is scheduled; a component or asset passed here is left as it is,
		/// unlike Unity, which destroys any Object.
		/// </summary>
		public static void Destroy(Object o, float dopo = 0f) {
			// A texture holds nothing here to release.
			if (o is GameObject g) {
				Motore.daDistruggere[g] = Time.tempo + dopo;
			}
		}
	}

	public class GameObject : Object {
		internal List<Component> componenti = new List<Component>();
		internal bool attivo = true, inScena = true;
		public Transform transform;
		public string tag = "Untagged";

		public GameObject(string name = "GameObject", params Type[] tipi) {
			this.name = name;
			transform = tipi.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			transform.gameObject = this;
			componenti.Add(transform);
			Motore.mondo.Add(this);
			foreach (Type t in tipi.Where(t => t != typeof(RectTransform))) {
				AddComponent(t);
			}
		}

		public bool activeSelf => attivo;
		public bool activeInHierarchy => !distrutto && attivo && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool valore) {
			attivo = valore;
			Motore.Sveglia(this);
		}

		public Component AddComponent(Type tipo) {
			Component c = (Component)Activator.CreateInstance(tipo);
			c.gameObject = this;
			componenti.Add(c);
			Motore.Sveglia(this);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public T GetComponent<T>() => componenti.OfType<T>().FirstOrDefault();

		public T GetComponentInChildren<T>() {
			T c = GetComponent<T>();
			foreach (Transform figlio in transform.figli.Where(f => f.gameObject.attivo)) {
				if (c != null) {
					break;
				}
				c = figlio.gameObject.GetComponentInChildren<T>();
			}
			return c;
		}

		public T GetComponentInParent<T>() {
			T c = GetComponent<T>();
			return c != null || transform.parent == null ? c : transform.parent.gameObject.GetComponentInParent<T>();
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) => Motore.mondo.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

		/// <summary>
		/// Matches the name alone; Unity also accepts a path made of a parent name, a slash and a
		/// child name.
		/// </summary>
		public static GameObject Find(string nome) => Motore.mondo.FirstOrDefault(g => g.name == nome && g.activeInHierarchy);
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
		internal Component Clona() => (Component)MemberwiseClone();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool sveglio, avviato;

		public Coroutine StartCoroutine(string metodo) => StartCoroutine((IEnumerator)Motore.Metodo(GetType(), metodo).Invoke(this, null));

		public Coroutine StartCoroutine(IEnumerator passi) {
			Coroutine c = new Coroutine { chi = this, passi = passi };
			Motore.coroutine.Add(c);
			Motore.Avanza(c);
			return c;
		}

		public void Invoke(string metodo, float dopo) => InvokeRepeating(metodo, dopo, 0f);

		public void InvokeRepeating(string metodo, float dopo, float ogni) {
			Motore.inviti.Add(new Motore.Invito { chi = this, metodo = metodo, quando = Time.tempo + dopo, ogni = ogni });
		}

		public void CancelInvoke(string metodo) => Motore.inviti.RemoveAll(i => i.chi == this && i.metodo == metodo);
	}

	public class Coroutine {
		internal MonoBehaviour chi;
		internal IEnumerator passi;
		internal long dalFrame;
		internal double quando;
		internal bool fineFrame;
	}

	public class WaitForSeconds {
		internal float secondi;
		public WaitForSeconds(float secondi) { this.secondi = secondi; }
	}

	public class WaitForEndOfFrame { }

	/// <summary>Children follow their parent's position and add its turn to their own; the parent's scale and turn do not move them.</summary>
	public class Transform : Component {
		Transform genitore;
		internal List<Transform> figli = new List<Transform>();
		float gradiZ;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get => genitore;
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				genitore?.figli.Remove(this);
				genitore = value;
				genitore?.figli.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position {
			get => genitore == null ? localPosition : genitore.position + localPosition;
			set => localPosition = genitore == null ? value : value - genitore.position;
		}

		public Quaternion rotation {
			get => new Quaternion { gradiZ = gradiZ + (genitore?.rotation.gradiZ ?? 0f) };
			set => gradiZ = value.gradiZ - (genitore?.rotation.gradiZ ?? 0f);
		}

		public Vector3 lossyScale => genitore == null ? localScale : Vector3.Scale(genitore.lossyScale, localScale);

		/// <summary>
		/// The offset is added in world space and the space argument is ignored; Unity's default
		/// Space.Self moves along the object's own rotated axes.
		/// </summary>
		public void Translate(Vector3 spostamento, Space spazio = Space.Self) => position += spostamento;

		/// <summary>
		/// Only the z angle is kept; Unity also turns around x and y.
		/// </summary>
		public void Rotate(Vector3 gradi) => gradiZ += gradi.z;
	}

	public class RectTransform : Transform { }

	/// <summary>Orthographic, size 5, on a 1080 x 1920 portrait screen.</summary>
	public class Camera : Behaviour {
		public static Camera main => Motore.camera;

		public Vector3 ViewportToWorldPoint(Vector3 v) {
			Vector3 p = transform.position;
			float alto = 5f, largo = alto * Screen.width / Screen.height;
			return new Vector3(p.x + (v.x - 0.5f) * 2f * largo, p.y + (v.y - 0.5f) * 2f * alto, p.z + v.z);
		}
	}

	public class Sprite : Object { }

	public class Renderer : Behaviour { }

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TrailRenderer : Renderer { }

	public class TextMesh : Component {
		public string text;
	}

	public class ParticleSystem : Component {
		public bool isPlaying = true;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Collider2D : Behaviour { }

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = Vector2.one;
	}

	/// <summary>Plays once by itself for its length, unless playAutomatically is off; Play starts it again.</summary>
	public class Animation : Behaviour {
		public float length = 1f;
		public bool playAutomatically = true;
		internal float tempo;
		bool avviata;
		public bool isPlaying => (playAutomatically || avviata) && tempo < length;

		public bool Play() {
			avviata = true;
			tempo = 0f;
			return true;
		}
	}

	public class AudioClip : Object {
		internal float[] campioni;
		internal int frequenza;

		/// <summary>
		/// Channels and stream are ignored, so every clip here has one channel.
		/// </summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
			return new AudioClip { name = name, campioni = new float[lengthSamples], frequenza = frequency };
		}

		public bool SetData(float[] dati, int inizio) {
			Array.Copy(dati, 0, campioni, inizio, dati.Length);
			return true;
		}
	}

	public static class AudioListener {
		public static float volume = 1f;
	}

	/// <summary>Plays its clip as game time passes; GetOutputData gives back the last samples played, times its volume.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }
		double campione;

		public void Play() {
			campione = 0;
			isPlaying = clip != null;
			Suona(clip);
		}

		public void PlayOneShot(AudioClip c) => Suona(c);

		static void Suona(AudioClip c) {
			if (c != null && AudioListener.volume > 0) {
				Motore.Mostra("sound: " + c.name);
			}
		}

		/// <summary>
		/// The channel argument is ignored.
		/// </summary>
		public void GetOutputData(float[] dati, int canale) {
			for (int i = 0; i < dati.Length; i++) {
				long k = (long)campione - dati.Length + i;
				dati[i] = isPlaying && k >= 0 ? clip.campioni[k % clip.campioni.Length] * volume : 0f;
			}
		}

		internal void Avanza() {
			if (isPlaying) {
				campione += Time.deltaTime * clip.frequenza;
				isPlaying = loop || campione < clip.campioni.Length;
			}
		}
	}
}
