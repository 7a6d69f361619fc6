/*
 * Switches to the Loading scene and opens LoadUI, then a frame later loads the target scene
 * asynchronously with activation held back. The shown progress climbs at 100 per second toward the
 * real progress, fills to 100, and then a 0.25 s fade runs. After that the scene may activate, the
 * callback runs and the UI fades closed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;
using echo.common.structures;

public class LoadManager : Manager<LoadManager>
{
	private GameBase m_gameBase;
	private int m_level;
	private float m_realProgress;
	private float m_progress;
	private LoadUI m_loadUI;
	private float m_colorFadeIn;
	
	public void InitializeManager(GameBase gameBase)
	{
		m_gameBase = gameBase;
	}

	public void StartLoadLevel(int level, System.Action callBack = null)
	{
		m_colorFadeIn = 0;
		SceneManager.LoadScene("Loading");
		m_loadUI = UIManager.OpenUI<LoadUI>();
		m_level = level;
		m_gameBase.StartCoroutine(DelayStartLoad(callBack));
	}

	private IEnumerator DelayStartLoad(System.Action callBack)
	{
		// LoadScene takes effect on the next frame, so the async load begins once the Loading
		// scene is in place.
		yield return null; 
		m_gameBase.StartCoroutine(LoadLevel(m_level, callBack));
	}

	private IEnumerator LoadLevel(int id, System.Action callBack)
	{
		AsyncOperation op = SceneManager.LoadSceneAsync(id);
		m_realProgress = 0;
		op.allowSceneActivation = false;

		do
		{
			// With activation held, op.progress stops at 0.9, so m_progress caps at 90. This loop
			// therefore lasts at least 0.9 s.
			m_progress = op.progress * 100;
			if (m_realProgress < m_progress)
			{
				m_realProgress += 100 * Time.deltaTime;               
			}
			UpdateProgress();
			yield return null;
		}
		while (m_realProgress < 90);
		
		// Loading has reached its hold point, so the bar fills from 90 to 100 over about 0.1 s.
		do
		{
			m_realProgress += 100 * Time.deltaTime;
			if (m_realProgress > 100)
				m_realProgress = 100;
			UpdateProgress();
			yield return null;
		}
		while (m_realProgress < 100);



		do
		{
			m_colorFadeIn += Time.deltaTime;			
			UpdateProgress();
			yield return null;
		}
		while (m_colorFadeIn < 0.25f);

		// The callback runs in the same frame that activation is allowed.
		op.allowSceneActivation = true;
		if (callBack != null)
			callBack();

		m_loadUI.FadeClose();
        m_loadUI = null;
	}

	private void UpdateProgress()
	{
		if (m_loadUI)
		{
			m_loadUI.UpdateProgress(m_realProgress, m_colorFadeIn);
		}
	}
}
