// Stand-in for UnityEngine.Resources and AssetBundle (the Unity engine is not on this machine).
// The Resources folder is what the host puts in it (prefabs it builds) and the text files in the
// folder Resources beside the program (a TextAsset for path.txt); a path that holds nothing gives
// a blank placeholder named after the path: an AudioClip for a path under "Sound/", else a prefab
// (an empty GameObject): there is no art and no sound.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> folder = new Dictionary<string, Object>();

		/// <summary>For the host: puts an asset in the Resources folder. A GameObject leaves the scene and becomes a prefab.</summary>
		public static void Add(string path, Object asset)
		{
			if (asset is GameObject go) Detach(go);
			folder[path] = asset;
		}

		static void Detach(GameObject go)
		{
			go.inScene = false;
			Engine.scene.Remove(go);
			foreach (Transform child in go.transform.children) Detach(child.gameObject);
		}

		public static Object Load(string path)
		{
			if (folder.TryGetValue(path, out Object asset)) return asset;
			string file = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources", path + ".txt");
			if (System.IO.File.Exists(file))
				asset = new TextAsset { name = path, text = System.IO.File.ReadAllText(file) };
			else if (path.StartsWith("Sound/"))
				asset = new AudioClip { name = path };
			else
			{
				var prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
				Add(path, prefab);
				return prefab;
			}
			folder[path] = asset;
			return asset;
		}

		public static ResourceRequest LoadAsync(string path) { return new ResourceRequest { asset = Load(path) }; }

		public static void UnloadAsset(Object asset) { }

		public static void UnloadUnusedAssets() { }
	}

	public sealed class TextAsset : Object
	{
		public string text;
	}

	/// <summary>A load that is done at once.</summary>
	public sealed class ResourceRequest
	{
		public Object asset;
	}

	public sealed class AssetBundle : Object
	{
		/// <summary>No bundle ships, so a missing file gives null, as Unity does.</summary>
		public static AssetBundle LoadFromFile(string path)
		{
			if (!System.IO.File.Exists(path)) return null;
			return new AssetBundle { name = path };
		}

		public Object LoadAsset(string assetName) { return Resources.Load(assetName); }

		public void Unload(bool unloadAllLoadedObjects) { }
	}
}
