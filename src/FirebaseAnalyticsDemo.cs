/*
 * Demo component that checks Firebase dependencies asynchronously and, if they are available,
 * enables analytics with fixed user properties and session settings. OnGUI shows either a
 * dependency error or two areas: buttons that log sample analytics events, and a scrolling text
 * log. Each event also writes a line to that log through DebugLog, which trims the oldest lines
 * past a size cap. Escape quits the application.
 */
using Firebase;
using Firebase.Analytics;
using System;
using System.Threading.Tasks;
using UnityEngine;

public class FirebaseAnalyticsDemo : MonoBehaviour
{
	public GUISkin fb_GUISkin;

	private Vector2 controlsScrollViewVector = Vector2.zero;

	private Vector2 scrollViewVector = Vector2.zero;

	private bool UIEnabled = true;

	/// <summary>
	/// Cap in characters on the on-screen log; DebugLog drops whole leading lines until the log is
	/// at or below it.
	/// </summary>
	private const int kMaxLogSize = 16382;

	private string logText = "";

	protected bool firebaseInitialized;

	/// <summary>
	/// Starts as UnavailableOther, so OnGUI shows the error labels until the dependency check
	/// completes.
	/// </summary>
	private DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;

	public virtual void Start()
	{
		// ContinueWith with no scheduler argument runs on the default task scheduler, so this
		// callback may run off Unity's main thread.
		FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(delegate(Task<DependencyStatus> task)
		{
			dependencyStatus = task.Result;
			if (dependencyStatus == DependencyStatus.Available)
			{
				InitializeFirebase();
			}
			else
			{
				Debug.LogError("Could not resolve all Firebase dependencies: " + dependencyStatus);
			}
		});
	}

	public virtual void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}

	private void InitializeFirebase()
	{
		DebugLog("Enabling data collection.");
		FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
		DebugLog("Set user properties.");
		FirebaseAnalytics.SetUserProperty(FirebaseAnalytics.UserPropertySignUpMethod, "Google");
		FirebaseAnalytics.SetUserId("uber_user_510");
		// TimeSpan takes hours, minutes and seconds, so this is a 10-second minimum session and a
		// 30-minute session timeout.
		FirebaseAnalytics.SetMinimumSessionDuration(new TimeSpan(0, 0, 10));
		FirebaseAnalytics.SetSessionTimeoutDuration(new TimeSpan(0, 30, 0));
		// Set only after every analytics setting above has been applied.
		firebaseInitialized = true;
	}

	private void OnDestroy()
	{
	}

	public void AnalyticsLogin()
	{
		DebugLog("Logging a login event.");
		FirebaseAnalytics.LogEvent("login");
	}

	public void AnalyticsProgress()
	{
		DebugLog("Logging a progress event.");
		FirebaseAnalytics.LogEvent("progress", "percent", 0.4f);
	}

	public void AnalyticsScore()
	{
		DebugLog("Logging a post-score event.");
		FirebaseAnalytics.LogEvent("post_score", "score", 42L);
	}

	public void AnalyticsGroupJoin()
	{
		DebugLog("Logging a group join event.");
		FirebaseAnalytics.LogEvent("join_group", "group_id", "spoon_welders");
	}

	public void AnalyticsLevelUp()
	{
		DebugLog("Logging a level up event.");
		FirebaseAnalytics.LogEvent("level_up", new Parameter("level", 5L), new Parameter("character", "mrspoon"), new Parameter("hit_accuracy", 3.14f));
	}

	public void DebugLog(string s)
	{
		print(s);
		logText += s + "\n";
		// Each pass drops everything up to and including the first newline. Every entry ends with
		// a newline, so one is always found and the loop ends, at worst with an empty log.
		while (logText.Length > kMaxLogSize)
		{
			int index = logText.IndexOf("\n");
			logText = logText.Substring(index + 1);
		}
		// Pushes the log scroll view to its end on the next OnGUI pass, so the newest line is
		// shown.
		scrollViewVector.y = int.MaxValue;
	}

	private void DisableUI()
	{
		UIEnabled = false;
	}

	private void EnableUI()
	{
		UIEnabled = true;
	}

	private void GUIDisplayLog()
	{
		scrollViewVector = GUILayout.BeginScrollView(scrollViewVector);
		GUILayout.Label(logText);
		GUILayout.EndScrollView();
	}

	private void GUIDisplayControls()
	{
		// DisableUI and EnableUI toggle this flag; while it is false, the control area draws
		// nothing.
		if (UIEnabled)
		{
			controlsScrollViewVector = GUILayout.BeginScrollView(controlsScrollViewVector);
			GUILayout.BeginVertical();
			if (GUILayout.Button("Log Login"))
			{
				AnalyticsLogin();
			}
			if (GUILayout.Button("Log Progress"))
			{
				AnalyticsProgress();
			}
			if (GUILayout.Button("Log Score"))
			{
				AnalyticsScore();
			}
			if (GUILayout.Button("Log Group Join"))
			{
				AnalyticsGroupJoin();
			}
			if (GUILayout.Button("Log Level Up"))
			{
				AnalyticsLevelUp();
			}
			GUILayout.EndVertical();
			GUILayout.EndScrollView();
		}
	}

	private void OnGUI()
	{
		GUI.skin = fb_GUISkin;
		if (dependencyStatus != 0)
		{
			GUILayout.Label("One or more Firebase dependencies are not present.");
			GUILayout.Label("Current dependency status: " + dependencyStatus.ToString());
			return;
		}
		Rect controlArea;
		Rect logArea;
		// Portrait screens split top and bottom, and landscape screens split left and right. For
		// example, at 1080x1920 the controls take the top 960 pixels and the log the bottom 960.
		if (Screen.width < Screen.height)
		{
			controlArea = new Rect(0f, 0f, Screen.width, Screen.height * 0.5f);
			logArea = new Rect(0f, Screen.height * 0.5f, Screen.width, Screen.height * 0.5f);
		}
		else
		{
			controlArea = new Rect(0f, 0f, Screen.width * 0.5f, Screen.height);
			logArea = new Rect(Screen.width * 0.5f, 0f, Screen.width * 0.5f, Screen.height);
		}
		GUILayout.BeginArea(logArea);
		GUIDisplayLog();
		GUILayout.EndArea();
		GUILayout.BeginArea(controlArea);
		GUIDisplayControls();
		GUILayout.EndArea();
	}
}
