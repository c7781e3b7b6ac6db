// Stand-ins for three asset store packages: the touch steering wheel (SteeringWheel), the graphics
// options menu (bl_AllOptionsPro) and the FPS counter (net.krej.FPSCounter with net.krej.Singleton).
using UnityEngine;

/// <summary>The touch wheel: angle is the user's turn in degrees.</summary>
public class SteeringWheel : MonoBehaviour
{
	public float angle, maximumAngle = 180;

	public float GetAngle() => Mathf.Clamp(angle / maximumAngle, -1, 1);
}

/// <summary>The graphics options menu, where the user picks a quality level.</summary>
public class bl_AllOptionsPro : MonoBehaviour
{
	public void ShowMenu() => Debug.Log("Options menu shown: quality " + string.Join(", ", QualitySettings.names) + " (now " + QualitySettings.names[QualitySettings.GetQualityLevel()] + ")");

	public void SetQuality(int level)
	{
		QualitySettings.SetQualityLevel(level);
		Debug.Log("Options menu: quality " + QualitySettings.names[QualitySettings.GetQualityLevel()]);
	}
}

namespace net.krej.Singleton
{
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T instance;

		public static T Instance
		{
			get
			{
				if (!instance) instance = FindObjectOfType<T>();
				return instance;
			}
		}
	}
}

namespace net.krej.FPSCounter
{
	/// <summary>Counts the frames it sees and gives their rate every half second.</summary>
	public class FramerateCounter : net.krej.Singleton.Singleton<FramerateCounter>
	{
		public float currentFrameRate;
		int frames;
		float seconds;

		void Update()
		{
			frames++;
			seconds += Time.deltaTime;
			if (seconds >= 0.5f)
			{
				currentFrameRate = frames / seconds;
				frames = 0;
				seconds = 0;
			}
		}
	}
}
