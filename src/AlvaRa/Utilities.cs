/*
 * Static helpers for the AlvaRa namespace: enum parsing, list shuffling, layer and colour
 * conversion, device capability checks, a texture cache on disk, recursive file listing and
 * loading of JSON-described objects. The cache is a "cache" folder under
 * Application.persistentDataPath. Saving a file, or finding it with CheckFileExists, stamps its
 * last-access time, and ClearOldCache deletes files whose stamp is more than an hour old, so a
 * cached texture stays only while it keeps being saved or checked. Shuffle draws from
 * ThreadSafeRandom, which keeps one System.Random per thread. The JDF loaders turn a type name
 * read with the file into a Type in the main script assembly and pass it to JsonUtil.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Threading;
using System.IO;

using AlvaRa;

namespace AlvaRa
{
public static class Utilities
{
	/// <summary>
	/// Assembly that LoadJDFObject appends to a bare type name so that Type.GetType can resolve
	/// types from the game's scripts.
	/// </summary>
	public static string												CSHARP_ASSEMBLY_NAME										= "Assembly-CSharp";

	/// <summary>
	/// Values are powers of two, so ValidateDeviceRequirements can OR several failures into one
	/// result: one core plus too little RAM gives 1 | 8 = 9.
	/// </summary>
	[Flags]
	public enum ERROR_CODE
	{
		CODE_OK = 0,																												//No error, good to go
		CODE_INSUFFICIENT_PROCESSOR_CORES = 1,																						//Device has less than the required processor cores
		CODE_INSUFFICIENT_SHADER_LEVEL = 2,																							//Device does not support the required shader level
		CODE_INSUFFICIENT_OS_API_LEVEL = 4,																							//Device OS does not support the required OS API level
		CODE_INSUFFICIENT_RAM = 8,																									//Device does not have enough RAM
		CODE_INSUFFICIENT_CPU_SPEED = 16																							//Device CPU Speed is not fast enough
	}
	
	/// <summary>
	/// Minimum values compared against SystemInfo by ValidateDeviceRequirements.
	/// </summary>
	public class DeviceRequirements
	{
		public int																minProcessorCount;																//Required processor cores
		public int																minShaderLevel;																	//Required graphics shader level
		public int																minOSVersion;																	//Required operating system API level
		public int																minRam;																			//Required Ram size
		public int																minCpuSpeed;																	//Required CPU speed
		
		public DeviceRequirements(int processorCount, int shaderLevel, int osVersion, int ram, int speed)
		{
			minProcessorCount = processorCount;	
			minShaderLevel = shaderLevel;
			minOSVersion = osVersion;
			minRam = ram;
			minCpuSpeed = speed;
		}
	}
	
	public static class ThreadSafeRandom
	{
    /// <summary>
    /// ThreadStatic gives each thread its own field, so a System.Random instance is never shared
    /// between threads.
    /// </summary>
    [System.ThreadStatic] private static System.Random Local;
		public static System.Random ThisThreadsRandom
		{
	    // Created lazily on first use in each thread. The seed mixes tick count and thread id so
	    // threads started in the same tick get different sequences; unchecked lets the multiply
	    // wrap instead of throwing.
	    get { return Local ?? (Local = new System.Random(unchecked(Environment.TickCount * 31 + Thread.CurrentThread.ManagedThreadId))); }
		}
	}	

	public static string GetProjectName() 
	{
		// dataPath ends in the Assets folder, so the second-to-last segment is the project folder:
		// "/a/Game/Assets" gives "Game".
		string[] s = Application.dataPath.Split('/');
		return s[s.Length - 2];
	}
		
	public static TOutput[] ConvertComponents<TInput,TOutput>(TInput[] input) where TOutput:class
	{
		// Elements that are not a TOutput become null rather than throwing, because ConvertType
		// uses an "as" cast.
		return Array.ConvertAll(input, new Converter<TInput,TOutput>(ConvertType<TInput,TOutput>));
	}


	public static TOutput ConvertType<TInput,TOutput>(TInput input) where TOutput:class
	{
				return input as TOutput;
	}
		
	public static T ParseEnum<T>(string value)
	{
	    // Matching ignores case, and a name that matches nothing throws.
	    return (T) Enum.Parse(typeof(T), value, true);
	}

        
	public static bool TryParseEnum<T>(string value, out T enumValue)
	{
	    return TryParseEnum<T>(value, out enumValue, default(T));
	}
        

	public static bool TryParseEnum<T>(string value, out T enumValue, T defaultValue)
	{
	    // Enum.IsDefined with a string matches names case-sensitively, so "red" is rejected here
	    // even though ParseEnum would accept it. Numeric strings are also rejected.
	    if (value == null || !Enum.IsDefined(typeof(T), value))
	    {
	        enumValue = defaultValue;
	        return false;
	    }

	    enumValue = ParseEnum<T>(value);
	    return true;
	}
	
	// Implements the Fisher-Yates shuffle.
	public static void Shuffle<T>(this IList<T> list)  
	{  
		int n = list.Count;  
		while (n > 1) 
		{  
			n--;  
			// k is drawn from 0..n inclusive, so an element may stay where it is. For three items,
			// n=2 swaps a random item from 0..2 into slot 2, then n=1 swaps one from 0..1 into
			// slot 1.
			int k = Utilities.ThreadSafeRandom.ThisThreadsRandom.Next(n + 1);  
			T value = list[k];  
			list[k] = list[n];  
			list[n] = value;  
		}  
	}
	
	public static void SetLayerRecursively(GameObject obj, int newLayer)
	{
		if (null == obj)
		{
			return;
		}	
		obj.layer = newLayer;

		// Enumerating a Transform yields its direct children, so the recursion sets every
		// descendant depth-first.
		foreach (Transform child in obj.transform)
		{
			if (null == child)
			{
				continue;
			}
			SetLayerRecursively(child.gameObject, newLayer);
		}
	}
	
	public static string ColorToHex(Color32 color)
	{
	    // Produces uppercase RRGGBBAA: (255, 0, 128, 255) gives "FF0080FF".
	    return color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2")+ color.a.ToString("X2");
	}

	public static Color HexToColor(string hex)
	{
		byte r;
		// Pairs are read from index 0 with no prefix stripped. A missing or unparsable pair leaves
		// the byte at 0, because TryParse outputs 0 on failure.
		Byte.TryParse((hex.Length >= 2 ? hex.Substring(0, 2) : "00"), System.Globalization.NumberStyles.HexNumber, null, out r);
		byte g;
		Byte.TryParse((hex.Length >= 4 ? hex.Substring(2, 2) : "00"), System.Globalization.NumberStyles.HexNumber, null, out g);
		byte b;
		Byte.TryParse((hex.Length >= 6 ? hex.Substring(4, 2) : "00"), System.Globalization.NumberStyles.HexNumber, null, out b);
		byte a;
		// Alpha defaults to FF when only six digits are given: "FF8000" gives (255, 128, 0, 255).
		Byte.TryParse((hex.Length >= 8 ? hex.Substring(6, 2) : "FF"), System.Globalization.NumberStyles.HexNumber, null, out a);
		return new Color32(r, g, b, a);
	}
	
	public static DateTime UnixTimeStampToDateTime( double unixTimeStamp )
	{
	    // Unix timestamp is seconds past epoch
	    System.DateTime dtDateTime = new DateTime(1970,1,1,0,0,0,0,System.DateTimeKind.Utc);
	    // The seconds are added in UTC and the result is then converted to the device's local time
	    // zone.
	    dtDateTime = dtDateTime.AddSeconds( unixTimeStamp ).ToLocalTime();
	    return dtDateTime;
	}
	
	public static void GetResolutionData(out float dpMultiplier, out Resolution resolution)
	{
		resolution = Screen.currentResolution;	
		// The multiplier is fixed at 1 here; only the resolution comes from the screen.
		dpMultiplier = 1.0f;
	}
	
	public static ERROR_CODE ValidateDeviceRequirements()	
	{
		// Wraps the fixed minimum profile named in the inline comments.
		return ValidateDeviceRequirements(new DeviceRequirements(2, /*SHADER_MODEL_20*/20, /*OS_API_ICE_CREAM_SANDWICH*/14, /*minRam*/ 512, /*CPU MHZ*/1000));
	}
	
	public static ERROR_CODE ValidateDeviceRequirements(DeviceRequirements requirements)	
	{
		ERROR_CODE errorCode = ERROR_CODE.CODE_OK;

		// Checks run only on Android; every other platform gets CODE_OK.
		if (Application.platform == RuntimePlatform.Android)
		{
			if (SystemInfo.processorCount < requirements.minProcessorCount)
			{
				errorCode |= ERROR_CODE.CODE_INSUFFICIENT_PROCESSOR_CORES;
			}
			if (SystemInfo.graphicsShaderLevel < requirements.minShaderLevel)
			{
				errorCode |= ERROR_CODE.CODE_INSUFFICIENT_SHADER_LEVEL;
			}		
			if (SystemInfo.systemMemorySize < requirements.minRam)
			{
				errorCode |= ERROR_CODE.CODE_INSUFFICIENT_RAM;
			}
			// A frequency of 0 is unknown, as ConfigureForDevice in MainModel treats it.
			if (SystemInfo.processorFrequency > 0 && SystemInfo.processorFrequency < requirements.minCpuSpeed)
			{
				errorCode |= ERROR_CODE.CODE_INSUFFICIENT_CPU_SPEED;
			}
		}
		return errorCode;
	}

	public static void SaveTextureToFile(Texture2D texture, string fullPath)
	{
		// Encodes the texture to PNG before opening the file, so an encode failure leaves any
		// existing file untouched.
		Byte[] bytes = texture.EncodeToPNG();
		FileStream stream;
		stream = File.Open(fullPath, FileMode.Create);
		try
		{
			BinaryWriter binary = new BinaryWriter(stream);
			binary.Write(bytes);
		}
		finally
		{
			// Closing the stream in finally releases the file handle even if the write throws.
			stream.Close();
		}
		// Stamps the access time so ClearOldCache treats the file as fresh for the next hour.
		File.SetLastAccessTime(fullPath, DateTime.Now);
	}

	public static void SaveTextureToCache(Texture2D texture, string filename)
	{
		string fullPath = String.Format("{0}/cache/{1}", Application.persistentDataPath, filename);
		SaveTextureToFile(texture, fullPath);
	}

	public static Texture2D LoadTextureFromCache(string filename, int width, int height)
	{
		string fullPath = String.Format("{0}/cache/{1}", Application.persistentDataPath, filename);
		return LoadTextureFromFile(fullPath, width, height);
	}

	public static Texture2D LoadTextureFromFile(string fullPath, int width, int height)
	{
		byte[] fileData = File.ReadAllBytes(fullPath);
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false, true);
		// LoadImage resizes the texture to the image's own size, so width and height only set the
		// initial allocation.
		tex.LoadImage(fileData);
		return tex;
	}

	public static Texture2D GetScreenshot()
	{
		// Height is 700/1024 of the screen width in integer maths: width 1080 gives 756000 / 1024
		// = 738.
		Texture2D tex = new Texture2D(Screen.width, Screen.width*700/1024);
		// Read screen contents into the texture
		tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.width*700/1024), 0, 0);
		return tex;
	}

	public static bool CheckFileExists(string fullPath)
	{
		bool exists = false;
		if (File.Exists(fullPath)) 
		{
			exists = true;
			// Touching the access time on a hit keeps the file from being removed by
			// ClearOldCache.
			File.SetLastAccessTime(fullPath, DateTime.Now);
		}
		return exists;
	}

	public static bool CheckCachedFileExists(string filename)
	{
		// Determine whether the directory exists.
		string cacheDir = String.Format("{0}/cache", Application.persistentDataPath);
		if (!Directory.Exists(cacheDir)) 
		{
			try
			{
				// Creating the folder here lets later saves into cache/ succeed. A failure is
				// written to the console and otherwise ignored.
				Directory.CreateDirectory(cacheDir);
			}
			catch (Exception e)
			{
				Console.WriteLine("An error occurred: '{0}'", e);
			}
		}
		
		string fullPath = String.Format("{0}/{1}", cacheDir, filename);
		// Combines with the folder path to produce the same path that SaveTextureToCache and
		// LoadTextureFromCache use.
		return CheckFileExists(fullPath);
	}
	
	public static void ClearOldCache()
	{
		// Determine whether the directory exists.
		string cacheDir = String.Format("{0}/cache", Application.persistentDataPath);
		if (!Directory.Exists(cacheDir)) 
		{
			try
			{
				Directory.CreateDirectory(cacheDir);
			}
			catch (Exception e)
			{
				Console.WriteLine("An error occurred: '{0}'", e);
			}
		}

		// Only files directly in the cache folder are checked; subfolders are not searched.
		string[] files = Directory.GetFiles(cacheDir);
		long now = DateTime.Now.Ticks;
		for(int i = 0, count = files.Length; i < count; i++)
		{
			TimeSpan diff = new TimeSpan(now - File.GetLastAccessTime(files[i]).Ticks);
			// The age is compared in hours: a file last touched 90 minutes ago gives 1.5 and is
			// deleted, one touched 50 minutes ago is kept.
			if (diff.TotalHours > 1)
			{
				try
				{
					File.Delete(files[i]);
				}
				catch (Exception e)
				{
					// A failed delete is logged and the loop continues with the next file.
					Console.WriteLine("An error occurred: '{0}'", e);
				}
			}
		}
	}
	
	public static string GetSystemInfoJSON()
	{
		Hashtable systemInfoTable = new Hashtable();

		return string.Empty;
	}

	public static long GetCurrentTime()
	{
		long time = -1;
		if (Application.platform == RuntimePlatform.Android)
		{
			// On Android the value comes from the native helper; elsewhere it is local time in
			// 100-nanosecond ticks.
			time = AndroidNativeHelper.AndroidCallReturnLong("_GetCurrentTime");
		}
		else
		{
			time = DateTime.Now.Ticks;
		}
		return  time;
	}

	public static string GetStringFromBytes(byte[] bytes)
	{
		// Reinterprets the raw bytes as UTF-16 chars of two bytes each, so the byte count must be
		// even: 4 bytes give 2 chars.
		char[] chars = new char[bytes.Length / sizeof(char)];
		System.Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
		return new string(chars);
	}

	public static IEnumerable<string> GetFileList(string fileSearchPattern, string rootFolderPath)
	{
		Queue<string> pending = new Queue<string>();
		pending.Enqueue(rootFolderPath);
		string[] tmp;
		// Walks folders breadth-first through the queue. Each folder's matching files are yielded
		// before its subfolders are queued, and work happens only as the caller enumerates.
		while (pending.Count > 0) {
			rootFolderPath = pending.Dequeue();
			tmp = Directory.GetFiles(rootFolderPath, fileSearchPattern);
			for (int i = 0; i < tmp.Length; i++) {
				yield return tmp[i];
			}
			tmp = Directory.GetDirectories(rootFolderPath);
			for (int i = 0; i < tmp.Length; i++) {
				pending.Enqueue(tmp[i]);
			}
		}
	}
	
	public static T LoadJDFObjectFromResources<T>(string resourcePath) 
	{
			try
			{
				string[] fileExtension;

				string jsonString = SaveLoad.LoadDataFromResources(resourcePath, out fileExtension);
				bool result = true;
				// The result flag goes in as true and is not inspected afterwards.
				return JsonUtil.FromJson<T>(jsonString, ref result);
			}
			catch
			{
				// Any failure while loading or parsing returns default(T) instead of throwing.
				return default (T);
			}
	}
	
	public static object LoadJDFObject(string filePath)
	{
		object loadedObject = null;
		
		// An empty path returns null without touching the disk.
		if (filePath.Length > 0)
		{
			string[] fileExtension;
			string sourceString;

			SaveLoad.LoadData(filePath, out fileExtension, out sourceString);
			// The first string returned in fileExtension is taken as the type name, so a name such
			// as "LevelData" becomes "LevelData,Assembly-CSharp".
			string jdfTypeName = string.Format("{0},{1}", fileExtension[0], CSHARP_ASSEMBLY_NAME);
			Type type = Type.GetType(jdfTypeName, /*throw on error*/true);
			bool result = true;
			loadedObject = JsonUtil.FromJson(type, sourceString, ref result);
		}
		return loadedObject;
	}
	
	public static object LoadJDFObject(string filePath, out UnityEngine.Object classFile)
	{
		object loadedObject = null;
		classFile = null;
		
		if (filePath.Length > 0)
		{
			string[] fileExtension;
			string sourceString;

			SaveLoad.LoadData(filePath, out fileExtension, out sourceString);
			string jdfTypeName = string.Format("{0},{1}", fileExtension[0], CSHARP_ASSEMBLY_NAME);
			Type type = Type.GetType(jdfTypeName, /*throw on error*/true);
			bool result = true;
			loadedObject = JsonUtil.FromJson(type, sourceString, ref result);
		}
		return loadedObject;
	}

	public static object GetDefaultValue(Type elementType)
	{
		object obj = null;
		if (null == elementType)
		{
			return obj;
		}
		
		// Branch order matters. String and Texture2D are classes, so they must be tested before
		// the general IsClass case. Structs that are not primitive, such as Vector3, match no
		// branch and return null.
		if (elementType.IsPrimitive)
		{
			obj = Activator.CreateInstance(elementType);
		}
		else if (elementType == typeof(System.String))
		{
			obj = System.String.Empty;
		}
		else if (elementType.IsEnum)
		{
			obj = Enum.ToObject(elementType, 0);
		}
		else if (elementType == typeof(Texture2D))
		{
			obj = new Texture2D(16, 16);
		}
		else if (elementType.IsClass)
		{
			// Needs a public parameterless constructor, or Activator throws.
			obj = Activator.CreateInstance(elementType); 
		}
		return obj;
	}
}

} //end AlvaRa namespace
