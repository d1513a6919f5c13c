using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Plays the menus' sounds and music. The clips are loaded by name from Resources/Sounds and
/// play on a hidden object that lasts for the whole program.
/// </summary>
public static class Sfx
{
	/// <summary>
	/// The sources that play one-shot sounds; a source that has finished is used again.
	/// </summary>
	public class Pool
	{
		private List<AudioSource> sources = new List<AudioSource>();

		public AudioSource Get() {
			sources.RemoveAll(item => item == null);
			foreach (AudioSource item in sources) {
				if (!item.isPlaying) return item;
			}
			AudioSource source = Holder().AddComponent<AudioSource>();
			sources.Add(source);
			return source;
		}

		public void FreeAll() {
			foreach (AudioSource item in sources) {
				if (item != null) item.Stop();
			}
		}
	}

	public static Pool pool = new Pool();

	private static GameObject holder;
	private static AudioSource music;
	private static Tween musicFade;

	private static GameObject Holder() {
		if (holder == null) {
			holder = new GameObject("Sfx");
			Object.DontDestroyOnLoad(holder);
		}
		return holder;
	}

	private static AudioClip Clip(string name) {
		return Resources.Load("Sounds/" + name) as AudioClip;
	}

	public static void Play(string name) {
		Play(Vector3.zero, name);
	}

	public static void Play(Vector3 position, string name) {
		pool.Get().PlayOneShot(Clip(name));
	}

	public static void PlayMusic(string name) {
		PlayMusic(name, true, false);
	}

	/// <summary>
	/// Without restart, the music that is already playing goes on.
	/// </summary>
	public static void PlayMusic(string name, bool loop, bool restart) {
		AudioClip clip = Clip(name);
		if (music == null) music = Holder().AddComponent<AudioSource>();
		if (musicFade != null) musicFade.Kill();
		music.volume = 1;
		if (!restart && music.clip == clip && music.isPlaying) return;
		music.clip = clip;
		music.loop = loop;
		music.Play();
	}

	public static void StopMusic(float fadeTime) {
		if (music == null) return;
		if (musicFade != null) musicFade.Kill();
		musicFade = DOTween.To(() => music.volume, x => {
			music.volume = x;
			if (x <= 0) music.Stop();
		}, 0, fadeTime).SetUpdate(true);
	}
}
