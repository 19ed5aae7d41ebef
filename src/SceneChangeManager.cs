/*
 * Runs scene transitions through coroutines started on EngineDriver, after Init has loaded the
 * fade effect UI and kept it across scene loads. LoadScene fades the mask in for a second, fires
 * OnBeforeSceneChanged, loads the scene, unloads unused assets, collects garbage, and then fires
 * OnAfterSceneChanged and the caller's callback. When auto is false, the mask stays up until
 * SceneReady is called. LoadNormalSceneByLoading instead shows the loading panel, loads
 * asynchronously while stepping the progress display from 0 to 30, and does not fire
 * OnBeforeSceneChanged.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;
using UnityEngine.SceneManagement;
	public class SceneChangeManager : Singleton<SceneChangeManager> 
	{
		public Action OnBeforeSceneChanged;
		public Action OnAfterSceneChanged;
		public Scene targetScene;
		public bool isLoading = false;
		SceneChangeEffect sceneChangeEffect;
		public SceneChangeEffect SceneEffect {
			get { return sceneChangeEffect; }
		}

		bool autoReady = true;

		public void Init()
		{
			isLoading = false;
			// sceneChangeEffect is set only inside this callback, so LoadScene and ShowNextScene
			// rely on it having run.
			Singleton<ResourceManager>.Instance.LoadUI("SceneChangeEffect",(go)=>{
				go.name = "SceneChangeEffect";
				GameObject.DontDestroyOnLoad(go);
				sceneChangeEffect = go.AddComponent<SceneChangeEffect>();
				sceneChangeEffect.gameObject.SetActive(false);
			});
		}

		public void LoadScene(Scene scene,bool auto,Action onLoadComplete = null)
		{
			// Asking again for the scene that is already the target does nothing.
			if (targetScene == scene) return;
			isLoading = true;
			autoReady = auto;
			targetScene = scene;
			EngineDriver.Instance.StartCoroutine(LoadLevel(scene.ToString() , onLoadComplete));
		}

		IEnumerator LoadLevel(string level , Action onLoadComplete = null)
		{
			sceneChangeEffect.gameObject.SetActive(true);
			sceneChangeEffect.ShowMask();
			// The one-second wait matches the fade length in ShowMask, so the screen is fully
			// covered before the scene switches.
			yield return new WaitForSeconds(1);
			if (OnBeforeSceneChanged != null) 
			{
				OnBeforeSceneChanged();
			}
			yield return null;
			SceneManager.LoadScene(level);
            // SceneManager.LoadScene finishes on the next frame, so this yield lets the new scene
            // arrive before assets are unloaded and the callbacks run.
            yield return null;
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
			yield return null;
			if (OnAfterSceneChanged != null) 
			{
				OnAfterSceneChanged();
			}
			if(onLoadComplete != null)
			{
				onLoadComplete();
			}
			if (autoReady) 
			{
				sceneChangeEffect.HideMask();
			}
		}

        public void SceneReady()
        {
            sceneChangeEffect.HideMask();
        }

		public void ShowNextScene(Action callBack)
		{
			EngineDriver.Instance.StartCoroutine(ShowNext(callBack));
		}

		IEnumerator ShowNext(Action callBack)
		{
			sceneChangeEffect.gameObject.SetActive(true);
			sceneChangeEffect.ShowMask();
			yield return new WaitForSeconds(1);
			if (callBack != null) 
			{
				callBack();
			}
			yield return null;
			sceneChangeEffect.HideMask();
		}

		public void LoadNormalSceneByLoading(Scene scene,Action onComplete = null)
		{
			if (targetScene == scene) return;
			isLoading = true;
			targetScene = scene;
			EngineDriver.Instance.StartCoroutine(LoadNormalScene(scene.ToString(), 0 , 30 , onComplete));
		}

		IEnumerator LoadNormalScene(string sceneName, int startProgress, int endProgress, Action onComplete = null)
		{
			yield return Singleton<UIManager>.Instance.LoadingPanel.Show();
			int displayProgress = startProgress;
			int toProgress = startProgress;
			AsyncOperation asyncOp = SceneManager.LoadSceneAsync(sceneName);
			// Activation is held back so that the load stops at progress 0.9 until the bar has
			// been filled.
			asyncOp.allowSceneActivation = false;
			while (asyncOp.progress < 0.9f)
			{
				// Progress 0.5 with a range of 0 to 30 gives a target of 0 + (int)(0.5 * 30) = 15.
				toProgress = startProgress + (int)(asyncOp.progress * (endProgress - startProgress));
				// The bar moves one unit per frame toward the target, so a jump in load progress
				// still shows as a steady climb.
				while (displayProgress < toProgress)
				{
					++displayProgress;
					Singleton<UIManager>.Instance.ShowLoadingProgress(displayProgress);
					yield return null;
				}
				yield return null;
			}
			// Once loading reaches 0.9, the bar is stepped up to endProgress before the scene is
			// allowed to activate.
			toProgress = endProgress;
			while (displayProgress < toProgress)
			{
				++displayProgress;
				Singleton<UIManager>.Instance.ShowLoadingProgress(displayProgress);
				yield return null;
			}
			asyncOp.allowSceneActivation = true;
			yield return null;
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
			yield return null;
			if (OnAfterSceneChanged != null)
			{
				OnAfterSceneChanged();
			}
			if (onComplete != null)
			{
				onComplete();
			}
		}
	}
