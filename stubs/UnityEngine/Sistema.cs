// Stand-in for the Unity engine (not Unity): saved settings, the application, scenes, UI, the
// social platform slot, the screenshot and the Android bridge, with only the members that src/ calls.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {

	/// <summary>Kept in prefs.txt under Application.persistentDataPath, one key=value a line.</summary>
	public static class PlayerPrefs {
		static string file;
		static Dictionary<string, int> valori;

		static Dictionary<string, int> Valori() {
			string f = Path.Combine(Application.persistentDataPath, "prefs.txt");
			if (f != file) {
				file = f;
				valori = File.Exists(f) ? File.ReadAllLines(f).Select(r => r.Split('=')).ToDictionary(r => r[0], r => int.Parse(r[1])) : new Dictionary<string, int>();
			}
			return valori;
		}

		public static bool HasKey(string chiave) => Valori().ContainsKey(chiave);
		public static int GetInt(string chiave) => Valori().TryGetValue(chiave, out int v) ? v : 0;
		public static void SetInt(string chiave, int valore) => Valori()[chiave] = valore;
		public static void Save() {
			Dictionary<string, int> v = Valori();
			File.WriteAllLines(file, v.Select(p => p.Key + "=" + p.Value));
		}
	}

	public enum SystemLanguage { English, Italian }

	public static class Application {
		/// <summary>The folder named by GAME_DATA, else ~/.local/share/game.</summary>
		public static string persistentDataPath => Directory.CreateDirectory(Environment.GetEnvironmentVariable("GAME_DATA")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "game")).FullName;

		public static SystemLanguage systemLanguage => (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("it") ? SystemLanguage.Italian : SystemLanguage.English;

		public static bool isEditor => false;

		/// <summary>The stand-in's own package name; Unity takes it from the player settings.</summary>
		public static string identifier => "com.example.gioco";

		public static void Quit() {
			Motore.Mostra("quit");
			Motore.uscito = true;
		}
	}

	public class AsyncOperation {
		internal string scena;
		public float progress;
		public bool allowSceneActivation = true;
	}

	public enum TextureFormat { RGB24 }

	public struct Rect {
		public Rect(float x, float y, float width, float height) { }
	}

	/// <summary>Nothing is rendered: the screen reads as black, and EncodeToPNG writes that blank picture.</summary>
	public class Texture2D : Object {
		int larghezza, altezza;

		public Texture2D(int width, int height, TextureFormat format, bool mipChain) {
			larghezza = width;
			altezza = height;
		}

		public void ReadPixels(Rect source, int destX, int destY) { }

		public void Apply() { }

		public byte[] EncodeToPNG() {
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			byte[] testa = new byte[13];
			BinaryPrimitives.WriteInt32BigEndian(testa, larghezza);
			BinaryPrimitives.WriteInt32BigEndian(testa.AsSpan(4), altezza);
			testa[8] = 8;
			testa[9] = 2;
			Pezzo(png, "IHDR", testa);
			MemoryStream righe = new MemoryStream();
			using (ZLibStream z = new ZLibStream(righe, CompressionLevel.Optimal, true)) {
				z.Write(new byte[(larghezza * 3 + 1) * altezza]);
			}
			Pezzo(png, "IDAT", righe.ToArray());
			Pezzo(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Pezzo(MemoryStream png, string tipo, byte[] dati) {
			byte[] corpo = Encoding.ASCII.GetBytes(tipo).Concat(dati).ToArray();
			byte[] numero = new byte[4];
			BinaryPrimitives.WriteInt32BigEndian(numero, dati.Length);
			png.Write(numero);
			png.Write(corpo);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in corpo) {
				crc ^= b;
				for (int k = 0; k < 8; k++) {
					crc = (crc >> 1) ^ (0xEDB88320 & (0u - (crc & 1)));
				}
			}
			BinaryPrimitives.WriteUInt32BigEndian(numero, ~crc);
			png.Write(numero);
		}
	}

	/// <summary>Stands in for the phone's Java side: an intent keeps what is put in it, and startActivity prints it.</summary>
	public class AndroidJavaObject {
		string classe;
		Dictionary<string, object> valori = new Dictionary<string, object>();

		/// <summary>A java.io.File made from a path reads as that path, as its toString does.</summary>
		public AndroidJavaObject(string className, params object[] args) {
			classe = args.Length > 0 ? args[0].ToString() : className;
		}

		public T Call<T>(string metodo, params object[] args) {
			valori[args.Length > 1 ? args[0].ToString() : metodo] = args[args.Length - 1];
			return (T)(object)this;
		}

		public void Call(string metodo, params object[] args) {
			Motore.Mostra(metodo + ": " + string.Join(" | ", ((AndroidJavaObject)args[0]).valori.Select(v => v.Key + "=" + v.Value.ToString().Replace("\n", " "))));
		}

		/// <summary>The one static call is FileProvider.getUriForFile(context, authority, file): a content:// URI for the file.</summary>
		public T CallStatic<T>(string metodo, params object[] args) => (T)(object)new AndroidJavaObject("content://" + args[1] + "/" + Path.GetFileName(args[2].ToString()));

		public T GetStatic<T>(string campo) => (T)(typeof(T) == typeof(string) ? campo : (object)new AndroidJavaObject(campo));

		public override string ToString() => classe;
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) { }
	}

	/// <summary>The slot for the social platform; the start puts Play Games in it.</summary>
	public static class Social {
		public static ISocialPlatform Active;
		public static ILocalUser localUser => Active.localUser;
		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
	}
}

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name;
	}

	/// <summary>Scenes swap at the end of the frame; an async load waits at 0.9 until its activation is allowed.</summary>
	public static class SceneManager {
		public static Scene GetActiveScene() => new Scene { name = Motore.scena };
		public static void LoadScene(string nome) => Motore.prossima = nome;
		public static AsyncOperation LoadSceneAsync(string nome) => Motore.asincrona = new AsyncOperation { scena = nome };
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text;
	}

	public class Image : Behaviour {
		float riempito = 1f;
		public float fillAmount { get => riempito; set => riempito = Mathf.Clamp01(value); }
	}
}
