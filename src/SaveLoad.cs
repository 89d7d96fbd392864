/*
 * Stores a string with optional tags in a line-based format: the first line is the MD5 of the
 * plain data, each middle line is one encrypted tag, and the rest is the encrypted data. SaveData
 * and GetBytesFromData write this format to a file or a byte array. LoadData, LoadDataFromBytes
 * and LoadDataFromResources read it back from a file, from bytes or from a Resources text asset.
 * Each loader counts lines to size the tag array, restarts from the top, decrypts the tags and
 * data, and accepts the data only when its MD5 matches the stored line.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

using AlvaRa;

public abstract class SaveLoad : MonoBehaviour
{
	public static string SAVE_LOAD_FILENAME						= "SaveData.csd";
	
	/// <summary>
	/// Reports Unity's genuine-build flag where the platform can check it, and true otherwise; no
	/// save file is read.
	/// </summary>
	public bool IsSaveLoadFileValid()
	{
		if(Application.genuineCheckAvailable)
			return Application.genuine;
		else
			return true;
	}
	
	/// <summary>
	/// Returns true only when the decrypted data's MD5 equals the first line. A failed check or
	/// empty data gives an empty result, and an exception puts its message in result. tags stays
	/// null when there are no tag lines.
	/// </summary>
	public static bool LoadData(string filePath, out string[] tags, out string result)
	{
		tags														= null;
		bool IsSuccessful											= false;
		
		try
		{
			using Stream strIn										= File.OpenRead(filePath);
			StreamReader streamReader								= new StreamReader(strIn, Encoding.UTF8);
			string internalData										= streamReader.ReadLine();
			
			// Starts at -1 so the last line, the data, isn't counted: a checksum, two tags and the
			// data leave three more lines, which gives nTags 2.
			int nTags = -1;
			while(streamReader.ReadLine() != null)
				nTags++;
			// Rewinds so the same reader starts again at the checksum line, which is then skipped.
			strIn.Position											= 0;
			
			streamReader.ReadLine();	///skip Md5 filesum
			if(nTags > 0)
			{
				tags												= new string[nTags];
				for(int i = 0; i < nTags; i++)
					tags[i]											= StringExtensions.Decrypt(streamReader.ReadLine(), Globals.ENCRYPT_KEY);
			}
			
			result													= streamReader.ReadToEnd();	
			streamReader.Close();
			
			streamReader											= null;
			if(result.Length > 0)
			{
				result												= StringExtensions.Decrypt(result, Globals.ENCRYPT_KEY);
				// The hash is taken of the decrypted text, matching SaveData, which hashes the
				// data before encrypting it.
				string md5											= StringExtensions.Md5Sum(result);
				if(internalData != md5)
				{
					IsSuccessful									= false;
					result											= string.Empty;
				}
				else
					IsSuccessful									= true;
			}
			else
			{
				IsSuccessful										= false;
				result												= string.Empty;
			}
		}
		catch(Exception exception)
		{
			result													= exception.Message;
			IsSuccessful											= false;
		}
		
		return IsSuccessful;
	}
	
	/// <summary>
	/// Same format and result rules as LoadData, but read from the given bytes, such as those from
	/// GetBytesFromData.
	/// </summary>
	public static bool LoadDataFromBytes(byte[] bytes, out string[] tags, out string result)
	{
		tags														= null;
		bool IsSuccessful											= false;
		
		try
		{
			Stream strIn											= new MemoryStream(bytes);
			StreamReader streamReader								= new StreamReader(strIn, Encoding.UTF8);
			string internalData										= streamReader.ReadLine();
			
			int nTags = -1;
			while(streamReader.ReadLine() != null)
				nTags++;
			strIn.Position											= 0;
			
			streamReader.ReadLine();	///skip Md5 filesum
			if(nTags > 0)
			{
				tags												= new string[nTags];
				for(int i = 0; i < nTags; i++)
					tags[i]											= StringExtensions.Decrypt(streamReader.ReadLine(), Globals.ENCRYPT_KEY);
			}
			
			result													= streamReader.ReadToEnd();	
			streamReader.Close();
			
			streamReader											= null;
			if(result.Length > 0)
			{
				result												= StringExtensions.Decrypt(result, Globals.ENCRYPT_KEY);
				string md5											= StringExtensions.Md5Sum(result);
				if(internalData != md5)
				{
					IsSuccessful									= false;
					result											= string.Empty;
				}
				else
					IsSuccessful									= true;
			}
			else
			{
				IsSuccessful										= false;
				result												= string.Empty;
			}
		}
		catch(Exception exception)
		{
			result													= exception.Message;
			IsSuccessful											= false;
		}
		
		return IsSuccessful;
	}
	
	/// <summary>
	/// Same format as LoadData, but read from a Resources text asset. Returns the data, or an empty
	/// string on a failed check, on empty data or on an exception, which is logged.
	/// </summary>
	public static string LoadDataFromResources(string filePath, out string[] tags)
	{
		tags														= null;
		string result												= string.Empty;
		
		try
		{
			TextAsset textAsset										= Resources.Load<TextAsset>(filePath);
			StringReader streamReader								= new StringReader(textAsset.text);
			string internalData										= streamReader.ReadLine();
			
			int nTags = -1;
			while(streamReader.ReadLine() != null)
				nTags++;
			// A StringReader can't rewind, so a new one over the same text restarts the read.
			streamReader											= new StringReader(textAsset.text);
			
			streamReader.ReadLine();	///skip Md5 filesum
			if(nTags > 0)
			{
				tags												= new string[nTags];
				for(int i = 0; i < nTags; i++)
					tags[i]											= StringExtensions.Decrypt(streamReader.ReadLine(), Globals.ENCRYPT_KEY);
			}
			
			result													= streamReader.ReadToEnd();	
			streamReader.Close();
			
			streamReader											= null;
			if(result.Length > 0)
			{
				result												= StringExtensions.Decrypt(result, Globals.ENCRYPT_KEY);
				string md5											= StringExtensions.Md5Sum(result);
				if(internalData != md5)
					result											= string.Empty;
			}
			else
				result												= string.Empty;
		}
		catch(Exception exception)
			{ Debug.LogException(exception); }
		
		return result;
	}
	
	public static void SaveData(string data, string filePath, params string[] tags)
	{
		try
		{
			Stream strOut											= File.OpenWrite(filePath);
			// OpenWrite keeps the bytes of an existing file, so the length is cut to zero first;
			// otherwise a shorter save would leave old bytes at the end.
			strOut.SetLength(0);
			
			StreamWriter streamWriter								= new StreamWriter(strOut, Encoding.UTF8);
			streamWriter.WriteLine(StringExtensions.Md5Sum(data));
			for(int i = 0, length = tags.Length; i < length; i++)
				streamWriter.WriteLine(StringExtensions.Encrypt(tags[i], Globals.ENCRYPT_KEY));
			// The data is written without a trailing newline, so it forms the last line, which the
			// loaders leave out of the tag count.
			streamWriter.Write(StringExtensions.Encrypt(data, Globals.ENCRYPT_KEY));
			
			streamWriter.Flush();
			streamWriter.Close();
			streamWriter											= null;
		}
		catch(Exception exception)
			{ Debug.LogException(exception); }
	}
	
	public static byte[] GetBytesFromData(string data, params string[] tags)
	{
		byte[] bytes												= null;
		try
		{
			MemoryStream strOut										= new MemoryStream();
			strOut.SetLength(0);
			
			StreamWriter streamWriter								= new StreamWriter(strOut, Encoding.UTF8);
			streamWriter.WriteLine(StringExtensions.Md5Sum(data));
			for(int i = 0, length = tags.Length; i < length; i++)
				streamWriter.WriteLine(StringExtensions.Encrypt(tags[i], Globals.ENCRYPT_KEY));
			streamWriter.Write(StringExtensions.Encrypt(data, Globals.ENCRYPT_KEY));
			
			streamWriter.Flush();
			// Flushed before ToArray so that buffered text is included; an exception leaves the
			// result null.
			bytes													= strOut.ToArray();
			streamWriter.Close();
			streamWriter											= null;
		}
		catch(Exception exception) { Debug.LogException(exception); }
			
		return bytes;
	}
}
