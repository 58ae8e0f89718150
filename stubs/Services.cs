// Stand-in for the Unity engine's services: prefs, log, application, resources, downloads, sound and rendering data;
// with no browser, sound device or scene files, OpenURL, PlayClipAtPoint and LoadLevel log what they would do.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine;

public class SerializeField : Attribute { }

public static class Debug
{
	public static void Log(object message) => Console.WriteLine(message);
}

public static class PlayerPrefs
{
	// key=value lines of PlayerPrefs.txt
	public static int GetInt(string key)
	{
		string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
		if (File.Exists(file))
			foreach (string line in File.ReadAllLines(file))
				if (line.StartsWith(key + "=")) return int.Parse(line.Substring(key.Length + 1));
		return 0;
	}
}

public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

public static class Application
{
	public static NetworkReachability internetReachability = NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
	public static string persistentDataPath = ".";
	public static string identifier = "com.Company.ProductName";
	public static string loadedLevelName;

	public static void OpenURL(string url) => Debug.Log("OpenURL " + url);

	public static void LoadLevel(string name)
	{
		loadedLevelName = name;
		Debug.Log("LoadLevel " + name);
	}
}

public class AudioClip : Object { }

public class AudioSource : Component
{
	public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Debug.Log("PlayClipAtPoint " + clip.name + " at " + position);
}

public class CharacterController : Component { }

public class Material
{
	public Color color;
}

public class MeshRenderer : Component
{
	public Material material = new Material();
}

public class WaitForSeconds
{
	internal float seconds;
	public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class Texture2D : Object
{
	public int width, height;
	readonly byte[] png;

	// Width and height come from the PNG header.
	internal Texture2D(byte[] png)
	{
		this.png = png;
		width = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16));
		height = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20));
	}

	public byte[] EncodeToPNG() => png;
}

public class Sprite : Object
{
	public Rect rect;

	public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { rect = rect };
}

public static class Resources
{
	// A Sprite made from Resources/<path>.png beside the assemblies, null when there is none.
	public static Object Load(string path, Type type)
	{
		string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
		if (!File.Exists(file)) return null;
		var t = new Texture2D(File.ReadAllBytes(file));
		return Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
	}
}

// Downloads over HTTP, or reads a local file, from the moment it is made.
public class WWW
{
	static readonly HttpClient http = new HttpClient();
	readonly Task<byte[]> download;

	public WWW(string url)
	{
		download = File.Exists(url) ? File.ReadAllBytesAsync(url) : http.GetByteArrayAsync(url);
	}

	public bool isDone => download.IsCompleted;
	public string error => download.IsFaulted ? download.Exception.InnerException.Message : null;
	public string text => Encoding.UTF8.GetString(download.Result);
	public Texture2D texture => new Texture2D(download.Result);
}
