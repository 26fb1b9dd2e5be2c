// Stand-in for UnityEngine.Resources and AssetBundle (the Unity engine is not on this machine).
// The Resources folder is what the host puts in it (prefabs it builds); a path that holds nothing
// gives a blank placeholder named after the path: a prefab (an empty GameObject) for a path under
// "Effect/", else an AudioClip, the only other kind of asset the game loads by path.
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
			if (path.StartsWith("Effect/"))
			{
				var prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
				Add(path, prefab);
				return prefab;
			}
			asset = new AudioClip { name = path };
			folder[path] = asset;
			return asset;
		}

		public static ResourceRequest LoadAsync(string path) { return new ResourceRequest { asset = Load(path) }; }

		public static void UnloadAsset(Object asset) { }

		public static void UnloadUnusedAssets() { }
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
