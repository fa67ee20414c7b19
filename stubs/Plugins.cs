// Stand-ins for the outside plug-ins the scripts call: a camera effect, the on-screen joystick, the
// ad service, an interstitial ad scene and the phone's share sheet. None draws or shows anything;
// the ad and share calls say on standard output what was asked.
using System;
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	/// <summary>Camera edge effect: its settings only, nothing drawn.</summary>
	public class EdgeDetection : MonoBehaviour
	{
		public float edgesOnly;
	}
}

namespace CnControls
{
	/// <summary>On-screen joystick: the host drags it, which sets the axes "Horizontal" and "Vertical".</summary>
	public class SimpleJoystick : MonoBehaviour
	{
		public static SimpleJoystick instanceOfSimpleJoyStick;
		internal float horizontal, vertical;

		void Awake()
		{
			instanceOfSimpleJoyStick = this;
		}

		public void Drag(float x, float y)
		{
			horizontal = Math.Clamp(x, -1f, 1f);
			vertical = Math.Clamp(y, -1f, 1f);
		}

		public void MyOnPointerUp() => Drag(0f, 0f);
	}

	public static class CnInputManager
	{
		/// <summary>An axis reads 0 when no joystick is in the scene.</summary>
		public static float GetAxis(string name)
		{
			SimpleJoystick stick = SimpleJoystick.instanceOfSimpleJoyStick;
			if (!stick) return 0f;
			return name == "Horizontal" ? stick.horizontal : name == "Vertical" ? stick.vertical : 0f;
		}
	}
}

/// <summary>Ad service: shows no ad. A rewarded video is reported watched at once.</summary>
public class ADManager
{
	public static ADManager _instance = new ADManager();
	public int ggtype;

	public void ShowInsertOfPause(float delay, bool flag) => Console.WriteLine($"ADManager.ShowInsertOfPause({delay}, {flag})");
	public void androidToast(string message) => Console.WriteLine("ADManager.androidToast " + message);

	public void showVideo(Action onWatched, Action onFailed)
	{
		Console.WriteLine("ADManager.showVideo");
		onWatched();
	}
}

public class InterstitialAdScene : MonoBehaviour
{
	public static InterstitialAdScene instance;

	void Awake()
	{
		instance = this;
	}

	public void ShowInterstitial() => Console.WriteLine("InterstitialAdScene.ShowInterstitial");
}

public static class SocialNetworks
{
	public static void ShareURL(string title, string url) => Console.WriteLine($"SocialNetworks.ShareURL {title} | {url}");
}
