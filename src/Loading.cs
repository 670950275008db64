/*
 * A prefab loaded from Resources survives the scene change. It fades a black block in, loads
 * nextScene asynchronously, fades the block out and then destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class Loading : MonoBehaviour
{
	public Image block;
	public float delay;
	public float tweenTime = 0.4f;
	public string nextScene;

	AsyncOperation m_ao;

	public static void LoadLevel(string name)
	{
		// The name is set after Awake but before Start, so it is in place when loading begins.
		Instantiate(Resources.Load<Loading>("Loading")).nextScene = name;
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		// Starts fully transparent, so the first fade goes from clear to opaque black.
		block.color = new Color(0,0,0,0);
	}

	IEnumerator Start()
	{
		if (delay > 0)
		{
			yield return new WaitForSeconds(delay);
		}
		yield return block.DOFade(1, tweenTime).WaitForCompletion();
		m_ao = SceneManager.LoadSceneAsync(nextScene);
		while (!m_ao.isDone)
		{
			yield return m_ao;
		}
		yield return block.DOFade(0, tweenTime).WaitForCompletion();
		Destroy(gameObject);
	}
}
