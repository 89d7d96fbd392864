// The host's part at run time: boots the game, runs frames, passes a person's taps, slider moves,
// swipes and back key in, and describes the active screens and the texts they show.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Host
{
	public const float FrameTime = 1 / 30f;

	static Dictionary<FieldInfo, object> firstStatics;

	/// <summary>A new run of the game, as a new process would start it: the game's and the stand-ins' static fields go back to their first values.</summary>
	public Host()
	{
		if(firstStatics == null)
		{
			firstStatics = new Dictionary<FieldInfo, object>();
			foreach(Type type in typeof(MainModel).Assembly.GetTypes().Concat(typeof(EngineHost).Assembly.GetTypes()))
				if(!type.ContainsGenericParameters)
					foreach(FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if(!f.IsLiteral && !f.IsInitOnly) firstStatics[f] = f.GetValue(null);
		}
		foreach(var pair in firstStatics) pair.Key.SetValue(null, pair.Value);
		EngineHost.Reset();
		Scenes.Register();
	}

	public bool quit { get { return EngineHost.quitRequested; } }

	/// <summary>Loads the boot scene and runs until the main menu shows (at most a real minute, as the testers list comes over the network), calling onFrame after each frame.</summary>
	public void Boot(Action onFrame = null)
	{
		EngineHost.LoadFirstScene(0);
		var clock = System.Diagnostics.Stopwatch.StartNew();
		while(clock.Elapsed.TotalSeconds < 60 && !(MainMenuModel.instance != null && MainMenuModel.instance._isActive && LoadingModel.instance == null))
		{
			if(!ItemManager.instance.inventoryLoaded) System.Threading.Thread.Sleep(1);
			EngineHost.Step(FrameTime);
			onFrame?.Invoke();
		}
		Wait(0.5f);
	}

	public void Wait(float seconds)
	{
		for(float t = 0; t < seconds && !quit; t += FrameTime) EngineHost.Step(FrameTime);
	}

	static GameObject Find<T>(string name) where T : Component
	{
		return EngineHost.AllObjects.FirstOrDefault(o => o.name == name && o.activeInHierarchy && o.GetComponent<T>() != null);
	}

	/// <summary>Taps the active button of that name; false when there is none.</summary>
	public bool Tap(string name)
	{
		Button button = Find<Button>(name)?.GetComponent<Button>();
		if(button == null) return false;
		button.Press();
		Wait(1);
		return true;
	}

	public bool Slide(string name, float value)
	{
		Slider slider = Find<Slider>(name)?.GetComponent<Slider>();
		if(slider == null) return false;
		slider.value = value;
		Wait(0.2f);
		return true;
	}

	/// <summary>Drags the pointer from one screen point to another over a quarter of a second, then lets go.</summary>
	public void Swipe(float fromX, float fromY, float toX, float toY)
	{
		const int steps = 8;
		for(int i = 0; i <= steps; i++)
		{
			Input.SetMouse(new Vector3(fromX + (toX - fromX) * i / steps, fromY + (toY - fromY) * i / steps, 0), true);
			EngineHost.Step(FrameTime);
		}
		Input.SetMouse(new Vector3(toX, toY, 0), false);
		Wait(3);
	}

	public void Back()
	{
		Input.PressEscape();
		Wait(1);
	}

	/// <summary>Each active screen view by name, then its texts, sliders and buttons; only under the named root object when one is given.</summary>
	public string Describe(string rootName = null)
	{
		var text = new StringBuilder();
		foreach(GameObject root in EngineHost.AllObjects.Where(o => o.transform.parent == null && o.activeInHierarchy && (rootName == null || o.name == rootName)).ToList())
			Describe(root.transform, text);
		return text.ToString();
	}

	static void Describe(Transform t, StringBuilder text)
	{
		if(!t.gameObject.activeInHierarchy) return;
		GameObject go = t.gameObject;
		if(go.GetComponent<ScreenBaseView>() != null || go.GetComponent<LoadingView>() != null) text.AppendLine("== " + go.name + " ==");
		Button button = go.GetComponent<Button>();
		Text label = go.GetComponent<Text>();
		Slider slider = go.GetComponent<Slider>();
		if(button != null)
		{
			string caption = label != null ? label.text : go.GetComponentInChildren<Text>()?.text;
			text.AppendLine(button.interactable ? $"  [{go.name}] {caption}" : $"  [{go.name} (off)] {caption}");
		}
		else if(label != null && label.text.Length > 0 && t.parent?.GetComponent<Button>() == null) text.AppendLine("  " + label.text.Replace("\n", "\n  "));
		if(slider != null) text.AppendLine($"  {go.name}: {slider.value:0.##}");
		foreach(Transform child in t) Describe(child, text);
	}
}
