/*
 * Loads the Game scene asynchronously on start and mirrors load progress, a 0–1 value, in the
 * bar's fill amount every frame until done.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneLoading : MonoBehaviour {

	public Image loadingBar;

	IEnumerator Start()
	{
		yield return LoadLevelWithProgress("Game");
	}

	IEnumerator LoadLevelWithProgress(string level)
	{
		AsyncOperation async = SceneManager.LoadSceneAsync(level);
		while (!async.isDone)
		{
			loadingBar.fillAmount = async.progress;
			yield return null;
		}
	}
}
