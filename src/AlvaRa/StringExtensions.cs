/*
 * String helpers used by the save files, the resource data and the testers list: AES encryption
 * to one line of Base64 text, MD5 checksums, the testers list's encoding and hex colors.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace AlvaRa
{
public static class StringExtensions
{
	/// <summary>
	/// AES with the 32-character key; a fresh IV stands before the cipher text, both as one Base64 line.
	/// </summary>
	public static string Encrypt(string plainText, string key)
	{
		using(Aes aes = Aes.Create())
		{
			aes.Key = Encoding.UTF8.GetBytes(key);
			byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), aes.IV);
			return Convert.ToBase64String(aes.IV.Concat(cipher).ToArray());
		}
	}

	public static string Decrypt(string cipherText, string key)
	{
		byte[] data = Convert.FromBase64String(cipherText.Trim());
		using(Aes aes = Aes.Create())
		{
			aes.Key = Encoding.UTF8.GetBytes(key);
			return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16)));
		}
	}

	public static string Md5Sum(string text)
	{
		return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
	}

	/// <summary>
	/// The testers list is served as the Base64 of its text written backwards; this gives the text.
	/// </summary>
	public static string ReverseEncodeString(string encoded)
	{
		char[] chars = Encoding.UTF8.GetString(Convert.FromBase64String(encoded.Trim())).ToCharArray();
		Array.Reverse(chars);
		return new string(chars);
	}

	public static Color HexToColor(this string hex)
	{
		return Utilities.HexToColor(hex);
	}
}
}
