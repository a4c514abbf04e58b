// Stands in for UnityEngine.Resources and TextAsset: Resources/PATH.xml beside the program; other assets come back blank.
using System;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		// The xml as a TextAsset (null when there is none); an AudioClip, a sprite collection or an animation blank, named after the path
		public static T Load<T>(string path) where T : Object
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (typeof(T) == typeof(TextAsset))
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".xml");
				if (!File.Exists(file))
					return null;
				TextAsset textAsset = new TextAsset();
				textAsset.name = name;
				textAsset.text = File.ReadAllText(file);
				return textAsset as T;
			}
			T asset = (T)Activator.CreateInstance(typeof(T));
			asset.name = name;
			return asset;
		}

		public static void UnloadUnusedAssets()
		{
		}
	}
}
