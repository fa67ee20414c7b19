// The host in Unity's place: registers the two scenes, loads the main menu, then turns each line of
// standard input into the touches, keys and button presses that Unity would deliver.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using CnControls;

public static class Program
{
	/// <summary>
	/// One frame lasts a sixtieth of a second; every command moves the game on in whole frames of
	/// this length.
	/// </summary>
	const float Frame = 1f / 60f;

	static void Main()
	{
		// Invariant culture makes float.Parse read "0.5" with a dot and makes printed numbers use
		// dots, whatever the machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scenes.Register();
		// LoadLevel only marks scene 0 as pending. The Step after it builds the scene and runs
		// Awake and Start before the first command is read.
		Application.LoadLevel(0);
		Host.Step(Frame);
		string line;
		// The loop ends at the end of input, or once Application.Quit has set Host.quit.
		while (!Host.quit && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			// A failing command, such as one with a missing word or a number that won't parse, is
			// reported, and the loop goes on to the next line.
			try
			{
				Command(words);
			}
			catch (Exception e)
			{
				Console.WriteLine($"could not do '{line}': {e.Message}");
			}
		}
	}

	static void Command(string[] words)
	{
		switch (words[0])
		{
			case "wait":
				// Seconds are rounded to the nearest whole frame: "wait 1.5" runs 90 steps and
				// "wait 0" runs none. Returning skips the extra frame at the end of Command.
				for (int i = (int)Math.Round(float.Parse(words[1]) * 60); i > 0; i--) Host.Step(Frame);
				return;
			case "click":
				Click(words[1], words.Length > 2 ? words[2] : null);
				break;
			case "stick":
				if (!SimpleJoystick.instanceOfSimpleJoyStick) Console.WriteLine("no joystick in this scene");
				else SimpleJoystick.instanceOfSimpleJoyStick.Drag(float.Parse(words[1]), float.Parse(words[2]));
				break;
			case "drag":
				// Drag runs its own frames, so it also returns before the common step.
				Drag(float.Parse(words[1]), words.Length > 2 ? float.Parse(words[2]) : 0f);
				return;
			case "key":
				// The key counts as pressed for the next frame only, because Host.Step clears
				// keysDown afterwards.
				Input.keysDown.Add(Enum.Parse<KeyCode>(words[1]));
				break;
			case "show":
				Show();
				return;
			default:
				Console.WriteLine("unknown command: " + words[0]);
				return;
		}
		// Click, stick and key get one frame so the scripts react before the next line is read.
		Host.Step(Frame);
	}

	/// <summary>A button's OnClick: the public method of the active object holding the script.</summary>
	static void Click(string target, string number)
	{
		string[] parts = target.Split('.');
		// A target is "TypeName.Method". The first active script whose class name matches answers
		// it.
		MonoBehaviour script = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(m => m.GetType().Name == parts[0]);
		// Only public instance methods are looked up. A target without exactly one dot, or a type
		// with no active script, gives null here.
		MethodInfo method = parts.Length == 2 ? script?.GetType().GetMethod(parts[1], BindingFlags.Public | BindingFlags.Instance) : null;
		if (method == null)
		{
			Console.WriteLine("nothing in this scene answers " + target);
			return;
		}
		// Every parameter receives the same optional word, converted to its type, and a method
		// without parameters gets an empty array. Leaving the word out for a method that takes a
		// number makes ChangeType throw on null, which the main loop reports.
		method.Invoke(script, method.GetParameters().Select(p => Convert.ChangeType(number, p.ParameterType)).ToArray());
	}

	/// <summary>One finger across the screen: Began, five Moved and Ended, a frame each.</summary>
	public static void Drag(float dx, float dy)
	{
		for (int i = 0; i <= 6; i++)
		{
			TouchPhase phase = i == 0 ? TouchPhase.Began : i == 6 ? TouchPhase.Ended : TouchPhase.Moved;
			// The finger moves in even sixths from (400, 300) to (400 + dx, 300 + dy): "drag 60"
			// gives x 400, 410, ... 460.
			Input.touches.Add(new Touch { phase = phase, position = new Vector2(400 + dx * i / 6, 300 + dy * i / 6) });
			Host.Step(Frame);
		}
	}

	static void Show()
	{
		Console.WriteLine($"scene {Application.loadedLevel}, time scale {Time.timeScale}");
		PlayerScript p = UnityEngine.Object.FindObjectsOfType<PlayerScript>().FirstOrDefault();
		// The bool test is false when no lion is active or it has been destroyed.
		if (p)
		{
			// The meal value is printed only while its slider's object is active.
			string meal = p.mealSlider.gameObject.activeSelf ? p.mealSlider.value.ToString("0.#") : "hidden";
			Console.WriteLine($"lion at {p.transform.position}, {p.anim.playing ?? "standing"}: health {p.healthBar.value:0.#}, " +
				$"energy {p.energySlider.value:0.##}, eat {p.eatSlider.value:0.##}, water {p.waterSlider.value:0.##}, meal {meal}");
			Console.WriteLine("lion level " + CanvasHandler.instanceOfCanvasHandler.lionValue.text);
			Console.WriteLine("tasks:\n" + p.Tasktext.text.TrimEnd());
			Console.WriteLine("message: " + (p.MessageBox.activeSelf ? p.MeText.text : "none"));
		}
		foreach (HarmfullAnimals a in UnityEngine.Object.FindObjectsOfType<HarmfullAnimals>())
			Console.WriteLine($"{a.name} at {a.transform.position}: hit points {a.hitPoints}, {a.GetComponent<Animation>().playing}" +
				(a.isDead ? ", dead" : "") + (a.GetComponentInChildren<SkinnedMeshRenderer>().enabled ? "" : ", hidden"));
		// Panels that were destroyed or are inactive in their hierarchy are left out.
		Console.WriteLine("shown: " + string.Join(", ", Scenes.panels.Where(g => g && g.activeInHierarchy).Select(g => g.name)));
		AudioSource audio = AudioScript.instanceOfAudioScript.audioSource;
		Console.WriteLine("audio: " + (audio.isPlaying ? audio.clip.name : "stopped"));
		Camera camera = Camera.main;
		// The menu scene has no camera tagged MainCamera, so the camera line is skipped there.
		if (!camera) return;
		EdgeDetection edge = camera.GetComponent<EdgeDetection>();
		Console.WriteLine($"camera at {camera.transform.position}, rotation {camera.transform.eulerAngles}, " +
			$"edge effect {(edge.enabled ? "on" : "off")}, edgesOnly {edge.edgesOnly:0.##}");
	}
}
