/*
 * Singleton sprite lookup. The first read of Instance loads the ImageLoad/ImageLoad prefab from
 * Resources, keeps it across scene loads and indexes its SpriteList by sprite name; after that,
 * NewSprite maps a path to a sprite by its last segment.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SolbeTro {
	[ExecuteInEditMode]
	public class ImageLoad : MonoBehaviour {
		public List<Sprite> SpriteList;
		private Dictionary<string, Sprite> SpriteDic;

		//image路径
		private static string ImagePath = "Image/";

		private static ImageLoad instance;
		public static ImageLoad Instance {
			get {
				if (instance == null) {
					GameObject _instance = (GameObject)Instantiate(Resources.Load("ImageLoad/ImageLoad"));
					_instance.name = "ImageLoad";
					_instance.SetActive(true);
					DontDestroyOnLoad(_instance);
					instance = _instance.GetComponent<ImageLoad>();
					instance.Init();
				}
				return instance;
			}
		}

		void Init() {
			SpriteDic = new Dictionary<string, Sprite>();
			// A null entry logs an error and ends indexing, leaving every later sprite unfindable;
			// a repeated name keeps the first sprite.
			foreach (Sprite s in SpriteList) {
				if (s == null) {
					Debug.LogError("there are some empty images, please refresh atlas. (美术工具->刷新图集)");
					return;
				}
				if (SpriteDic.ContainsKey(s.name)) {
					Debug.LogError("there are muti sprite named \"" + s.name + "\".");
					continue;
				}
				SpriteDic.Add(s.name, s);
			}
		}

		public Sprite NewSprite(string spriteName) {
			// Keeps the text after the last slash; with no slash, LastIndexOf gives -1 and the
			// whole name stays. Unknown names return null.
			spriteName = spriteName.Substring(spriteName.LastIndexOf('/') + 1, spriteName.Length - spriteName.LastIndexOf('/') - 1);
			if (!SpriteDic.ContainsKey(spriteName))	{
				return null;
			}
			return SpriteDic[spriteName];
		}
	}
}
