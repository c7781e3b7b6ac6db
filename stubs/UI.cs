// Stand-ins for Unity's UI (UnityEngine.UI), Unity Ads (UnityEngine.Advertisements) and the standard
// assets' image effects (UnityStandardAssets.ImageEffects): plain components with the members the scripts call.
using System;

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
	}

	public class Button : MonoBehaviour
	{
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	/// <summary>An ad service with no network: once initialised an ad is always ready, and it plays to the end.</summary>
	public static class Advertisement
	{
		static bool initialized;

		public static bool isShowing => false;

		public static void Initialize(string gameId, bool testMode)
		{
			initialized = true;
			Debug.Log("Unity Ads: initialised");
		}

		public static bool IsReady(string placementId = null) => initialized;

		public static void Show(string placementId, ShowOptions options)
		{
			Debug.Log("Unity Ads: " + (placementId ?? "video") + " ad shown to the end");
			options.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}

namespace UnityStandardAssets.ImageEffects
{
	public class ColorCorrectionCurves : UnityEngine.MonoBehaviour
	{
	}

	public class Antialiasing : UnityEngine.MonoBehaviour
	{
	}

	public class VignetteAndChromaticAberration : UnityEngine.MonoBehaviour
	{
	}

	public class ScreenSpaceAmbientOcclusion : UnityEngine.MonoBehaviour
	{
	}

	public class ScreenSpaceAmbientObscurance : UnityEngine.MonoBehaviour
	{
	}
}
