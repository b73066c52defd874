// Stand-in for the Unity engine: Resources reads the files of src/Resources copied beside the build
// (.xml/.txt a TextAsset, .png a Sprite at 100 pixels a unit, .wav an AudioClip) and the prefabs the
// host registered; a missing path gives null.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			if (!assets.TryGetValue(path, out Object asset))
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
				if (File.Exists(file + ".xml") || File.Exists(file + ".txt"))
				{
					asset = new TextAsset { text = File.ReadAllText(File.Exists(file + ".xml") ? file + ".xml" : file + ".txt") };
				}
				else if (File.Exists(file + ".png"))
				{
					// Width and height stand big-endian in the PNG header at bytes 16 and 20.
					byte[] png = File.ReadAllBytes(file + ".png");
					asset = new Sprite(ReadInt(png, 16) / 100f, ReadInt(png, 20) / 100f);
				}
				else if (File.Exists(file + ".wav"))
				{
					asset = new AudioClip();
				}
				else
				{
					return null;
				}
				asset.name = Path.GetFileName(path);
				assets[path] = asset;
			}
			return asset;
		}

		public static Object Load(string path, Type type)
		{
			Object asset = Load(path);
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path) as T;
		}

		public static ResourceRequest LoadAsync(string path, Type type)
		{
			return new ResourceRequest { asset = Load(path, type) };
		}

		static int ReadInt(byte[] bytes, int at)
		{
			return bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class AudioClip : Object { }

	public class Sprite : Object
	{
		internal Sprite(float width, float height)
		{
			bounds = new Bounds(new Vector3(), new Vector3(width, height, 0f));
		}

		public Bounds bounds { get; }
	}
}
