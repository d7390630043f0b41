// Stand-in for Unity's camera, audio, animation, particles, renderers, textures and WWW: they hold their values
// and playing state; nothing is drawn or heard. The camera's rays are real (perspective, field of view 60);
// Texture2D pixels are real arrays; WWW is a real HTTP GET.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public int cullingMask = -1;
		public Rect pixelRect = new Rect(0, 0, Screen.width, Screen.height);
		public static Camera main
		{
			get
			{
				foreach (GameObject g in Host.objects)
					if (g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() is Camera c && c.enabled) return c;
				return null;
			}
		}
		static float TanHalf => Mathf.Tan(60 * Mathf.Deg2Rad / 2);
		static float Aspect => (float)Screen.width / Screen.height;

		/// <summary>The ray from the camera through a screen pixel (from the bottom left).</summary>
		public Ray ScreenPointToRay(Vector3 p)
		{
			float x = (2 * p.x / Screen.width - 1) * TanHalf * Aspect, y = (2 * p.y / Screen.height - 1) * TanHalf;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			if (Mathf.Abs(l.z) < 1e-6f) l.z = 1e-6f;
			return new Vector3((l.x / (l.z * TanHalf * Aspect) + 1) / 2 * Screen.width, (l.y / (l.z * TanHalf) + 1) / 2 * Screen.height, l.z);
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		bool playing;
		float started;
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool isPlaying => playing && (loop || clip == null || clip.length <= 0 || Time.time - started < clip.length);
		public void Play() { playing = true; started = Time.time; }
		public void Stop() => playing = false;
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		string current;
		public bool Play() => Play(clip?.name);
		/// <summary>
		/// Play returns true for any name, even when there is no clip of that name, whereas Unity's
		/// returns false when the animation can't be played.
		/// </summary>
		public bool Play(string name) { current = name; return true; }
		/// <summary>
		/// A name counts as playing until Stop is called, because no clip length is kept; in Unity,
		/// IsPlaying turns false when a clip that does not loop ends.
		/// </summary>
		public bool IsPlaying(string name) => current == name;
		public void Stop() => current = null;
		public void Stop(string name) { if (current == name) current = null; }
	}

	public class AnimationClip : Object { }

	public class ParticleSystem : Component
	{
		/// <summary>
		/// Play and Stop are empty here and keep no playing state, unlike Unity's particle system,
		/// which starts and stops emitting.
		/// </summary>
		public void Play() { }
		public void Stop() { }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) { Resize(width, height); }
		/// <summary>A blank placeholder (the player's art) with a name and a size.</summary>
		public Texture2D(string name, int width = 64, int height = 64) : this(width, height) { this.name = name; }
		public bool Resize(int w, int h) { base.width = w; base.height = h; pixels = new Color[w * h]; return true; }
		/// <summary>
		/// This stub always clamps coordinates outside the texture to its edge; Unity clamps or
		/// repeats them according to the texture's wrap mode.
		/// </summary>
		int Index(int x, int y) => Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1);
		public Color GetPixel(int x, int y) => pixels[Index(x, y)];
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
		public Color[] GetPixels(int x, int y, int w, int h)
		{
			Color[] r = new Color[w * h];
			for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) r[j * w + i] = GetPixel(x + i, y + j);
			return r;
		}
		public void SetPixels(Color[] c) => Array.Copy(c, pixels, Math.Min(c.Length, pixels.Length));
		public void Apply() { }
		/// <summary>Decodes a PNG (8-bit gray, gray+alpha, RGB or RGBA, not interlaced) into the texture, resizing it.</summary>
		public bool LoadImage(byte[] data)
		{
			// This stub reads only PNG data, so JPEG bytes give false here, although Unity's
			// LoadImage decodes them too.
			if (data.Length < 8 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			int w = 0, h = 0, type = 0, pos = 8;
			var idat = new System.IO.MemoryStream();
			while (pos + 8 <= data.Length)
			{
				int len = data[pos] << 24 | data[pos + 1] << 16 | data[pos + 2] << 8 | data[pos + 3];
				string kind = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
				if (kind == "IHDR")
				{
					w = data[pos + 8] << 24 | data[pos + 9] << 16 | data[pos + 10] << 8 | data[pos + 11];
					h = data[pos + 12] << 24 | data[pos + 13] << 16 | data[pos + 14] << 8 | data[pos + 15];
					if (data[pos + 16] != 8 || data[pos + 20] != 0) return false;
					type = data[pos + 17];
				}
				else if (kind == "IDAT") idat.Write(data, pos + 8, len);
				pos += 12 + len;
			}
			int channels = type == 0 ? 1 : type == 2 ? 3 : type == 4 ? 2 : type == 6 ? 4 : 0;
			if (channels == 0 || w == 0) return false;
			idat.Position = 0;
			var raw = new System.IO.MemoryStream();
			using (var z = new System.IO.Compression.ZLibStream(idat, System.IO.Compression.CompressionMode.Decompress)) z.CopyTo(raw);
			byte[] b = raw.ToArray();
			int stride = w * channels;
			byte[] prev = new byte[stride], row = new byte[stride];
			Resize(w, h);
			for (int y = 0; y < h; y++)
			{
				int f = b[y * (stride + 1)];
				for (int i = 0; i < stride; i++)
				{
					int a = i >= channels ? row[i - channels] : 0, up = prev[i], c = i >= channels ? prev[i - channels] : 0;
					int p = a + up - c, pa = Math.Abs(p - a), pb = Math.Abs(p - up), pc = Math.Abs(p - c);
					int pred = f == 1 ? a : f == 2 ? up : f == 3 ? (a + up) / 2 : f == 4 ? (pa <= pb && pa <= pc ? a : pb <= pc ? up : c) : 0;
					row[i] = (byte)(b[y * (stride + 1) + 1 + i] + pred);
				}
				for (int x = 0; x < w; x++)
				{
					int o = x * channels;
					float r = row[o] / 255f, g = channels >= 3 ? row[o + 1] / 255f : r, bl = channels >= 3 ? row[o + 2] / 255f : r;
					float al = channels == 4 ? row[o + 3] / 255f : channels == 2 ? row[o + 1] / 255f : 1;
					pixels[(h - 1 - y) * w + x] = new Color(r, g, bl, al);
				}
				(prev, row) = (row, prev);
			}
			return true;
		}
	}

	/// <summary>A real HTTP GET (HttpClient honours the http_proxy setting); yielded from a coroutine until done.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		readonly Task<string> task;
		public WWW(string url)
		{
			task = Task.Run(async () =>
			{
				using HttpResponseMessage r = await client.GetAsync(url);
				string body = await r.Content.ReadAsStringAsync();
				if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
				return body;
			});
		}
		public bool isDone => task.IsCompleted;
		public string error { get; private set; }
		public string text
		{
			get
			{
				try { return task.Result; }
				catch (AggregateException e) { error = e.InnerException?.Message; return ""; }
			}
		}
	}
}
