// The start command: boots the game to the main menu, then reads one command a line from standard
// input and prints the active screens after each. Commands: tap NAME, slide NAME VALUE,
// swipe X1 Y1 X2 Y2 (screen pixels, 768 x 1024, origin bottom left), back, wait SECONDS, quit.
// At the end of input the game quits as a device closes it.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		var host = new Host();
		string shown = null;
		host.Boot(() =>
		{
			string now = host.Describe("LoadingScreen");
			if(now != shown) Console.Write(shown = now);
		});
		Console.Write(host.Describe());
		string line;
		while(!host.quit && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if(words.Length == 0) continue;
			Console.WriteLine("> " + line.Trim());
			if(!Run(host, words)) Console.WriteLine("?? " + line.Trim());
			if(!host.quit) Console.Write(host.Describe());
		}
		if(!host.quit) Application.Quit();
		return 0;
	}

	static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	static bool Run(Host host, string[] w)
	{
		switch(w[0])
		{
			case "tap": return w.Length > 1 && host.Tap(string.Join(" ", w, 1, w.Length - 1));
			case "slide": return w.Length == 3 && host.Slide(w[1], Number(w[2]));
			case "swipe": if(w.Length != 5) return false; host.Swipe(Number(w[1]), Number(w[2]), Number(w[3]), Number(w[4])); return true;
			case "back": host.Back(); return true;
			case "wait": if(w.Length != 2) return false; host.Wait(Number(w[1])); return true;
			case "quit": Application.Quit(); return true;
			default: return false;
		}
	}
}
