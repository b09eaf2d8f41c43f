/*
 * Singleton audio player. LoadMusic fills a static clip table from the sound table, and Init
 * builds one looping background source plus a pool of effect sources under the given transform.
 * The play and stop methods work on those sources, so both Init and LoadMusic must run before
 * playing. The player's PlaySound flag gates playback only; the stop methods ignore it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Game;

public class SoundMgr
{
	//Sound资源在Resources/Sound下
	//加载Sound资源
	private static SoundMgr g_Instance = null;

	/// <summary>
	/// Starting pool size; GetFreeSource adds sources when all of them are busy.
	/// </summary>
	private const int cfg_initSoundSourceNum = 10;

	private const string cfg_BGMusicName = "BGMusic";

	private const string cfg_SoundMusicName = "SoundMusic";

	private GameObject m_SourceObj;

	private AudioSource m_Source;

	private AudioSource m_BGMusic;

	/// <summary>
	/// Static, so clips loaded once are shared by every instance.
	/// </summary>
	private static Dictionary<AudioType, AudioClip> m_SoundDict = new Dictionary<AudioType, AudioClip>();

	private List<AudioSource> SourceList = new List<AudioSource>();

	public void Init(Transform AudioTrans)
	{
		m_BGMusic = new GameObject(cfg_BGMusicName)
			{transform = {parent = AudioTrans, localPosition = Vector3.zero}}.AddMissingComponent<AudioSource>();
		m_BGMusic.loop = true;
		m_BGMusic.spatialBlend = 0;

		m_SourceObj = new GameObject(cfg_SoundMusicName)
		{
			transform = {parent = AudioTrans, localPosition = Vector3.zero}
		};
		for (int i = 0; i < cfg_initSoundSourceNum; i++)
		{
			AudioSource item = m_SourceObj.AddComponent<AudioSource>();
			SourceList.Add(item);
		}
	}

	/// <summary>
	/// 播放背景音乐
	/// </summary>
	/// <param name="eType"></param>
	public void PlayBGMusic(AudioType eType)
	{
		if (!Global.gPlayerData.PlaySound)
		{
			return;
		}

		AudioClip clip = null;
		if (m_SoundDict.TryGetValue(eType, out clip) && clip != null)
		{
			m_BGMusic.clip = clip;
			m_BGMusic.Play();
		}
	}

	/// <summary>
	/// 播放音效
	/// </summary>
	/// <param name="eType"></param>
	public void Play2DSound(AudioType eType, bool loop = false, float pitch = 1)
	{
		if (!Global.gPlayerData.PlaySound)
		{
			return;
		}

		// Uses the indexer, not TryGetValue, so the type must already be loaded by LoadMusic or
		// this throws.
		AudioClip clip = m_SoundDict[eType];
		if (clip != null)
		{
			m_Source = GetFreeSource();
			if (m_Source != null)
			{
				m_Source.clip = clip;
				m_Source.loop = loop;
				m_Source.pitch = pitch;
				m_Source.spatialBlend = 0;
				m_Source.Play();
			}
		}
	}

	/// <summary>
	/// 停止音效
	/// </summary>
	/// <param name="eType"></param>
	public void StopSound(AudioType eType)
	{
		AudioClip clip = null;
		if (m_SoundDict.TryGetValue(eType, out clip))
		{
			if (clip != null)
			{
				// Stops only the first playing source with this clip; other copies keep playing.
				AudioSource source = SourceList.Find(p => p.clip == clip && p.isPlaying);
				if (source != null)
				{
					source.Stop();
				}
			}
		}
	}

	/// <summary>
	/// 停止音效
	/// </summary>
	public void StopSound()
	{
		if (SourceList.Count > 0)
		{
			foreach (AudioSource item in SourceList)
			{
				item.Stop();
			}
		}
	}

	public void StopBGMusic()
	{
		m_BGMusic.Stop();
	}

	public void SetVoice(float vol)
	{
		foreach (AudioSource item in SourceList)
		{
			item.volume = vol;
		}

		m_BGMusic.volume = vol;
	}

	/// <summary>
	/// 获取单例
	/// </summary>
	/// <returns></returns>
	public static SoundMgr GetInstance()
	{
		if (g_Instance == null)
		{
			g_Instance = new SoundMgr();
		}

		return g_Instance;
	}


	/// <summary>
	/// 加载音效
	/// </summary>
	public IEnumerator LoadMusic(Action callBack)
	{
		List<SoundDesc> descList = Game.TableMgr.GetInstance().GetSoundDescList();
		if (descList != null && descList.Count > 0)
		{
			AudioClip clip = null;
			foreach (SoundDesc item in descList)
			{
				clip = Resources.Load<AudioClip>("Sound/" + item.Name);
				m_SoundDict[item.eType] = clip;
				// Waits 0.1 s per clip and calls callBack after every clip, not once at the end,
				// so ten clips take about a second and trigger ten callbacks.
				yield return new WaitForSeconds(0.1f);
				if (callBack != null)
				{
					callBack();
				}
			}
		}

		yield break;
	}

	/// <summary>
	/// 获取一个没有被使用的AudioSource
	/// </summary>
	/// <returns></returns>
	private AudioSource GetFreeSource()
	{
		AudioSource source = SourceList.Find(p => p.isPlaying == false);
		if (source == null)
		{
			source = m_SourceObj.AddComponent<AudioSource>();
			// A new source copies the background volume so it matches the last SetVoice value.
			source.volume = m_BGMusic.volume;
			SourceList.Add(source);
		}

		return source;
	}
}
