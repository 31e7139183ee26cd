/*
 * Loads a scene asynchronously with activation held back and drives a fill bar and percentage text
 * from its progress. When the target is Gameplay it requests a loading ad once progress passes
 * half, and it lets the scene activate at 0.9.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class Loading : MonoBehaviour {
	public Text LoadingPercentage;
	public Image LoadingFiller;    
	public bool ShowAds = false;

	private AsyncOperation asynchOperation;
	
	public void LoadScene (string SceneName)
	{		
		if (SceneName == "Gameplay")
		{
			ShowAds = true;
		}
		else
		ShowAds = false;
		asynchOperation = SceneManager.LoadSceneAsync(SceneName);
		asynchOperation.allowSceneActivation = false;
	}	
	public void LoadScene (int SceneIndex)
	{
		// Matches only the file name of the build-index path; for example,
		// Assets/Scenes/Gameplay.unity gives Gameplay.
		if (System.IO.Path.GetFileNameWithoutExtension(SceneUtility.GetScenePathByBuildIndex(SceneIndex)) == "Gameplay")
		{
			ShowAds = true;
		}
		else
			ShowAds = false;
			
		asynchOperation = SceneManager.LoadSceneAsync(SceneIndex);
		asynchOperation.allowSceneActivation = false;
	}

	void Update()
	{
		if (asynchOperation != null)
		{
			LoadingFiller.fillAmount = asynchOperation.progress;
			// ShowAds is cleared after one request, so the ad is asked for at most once per load.
			if (asynchOperation.progress > 0.5f && ShowAds)
			{
				if (AdsManager.Instance)
				{
					AdsManager.Instance.OnLoading();
				}
				ShowAds = false;				
			}
			
			// With activation disabled, Unity holds progress at 0.9, so this exact value marks
			// loading as done.
			if (asynchOperation.progress == 0.9f)
			{
				asynchOperation.allowSceneActivation = true;
			}
		
			// Progress 0.9 displays as 90 %.
			LoadingPercentage.text =  Math.Round((asynchOperation.progress * 100), 2).ToString() + " %";
		}
	}
}
