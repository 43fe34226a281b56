/*
 * Static helpers for MD5 hex digests, colour names used as PlayerPrefs key prefixes, and time
 * strings of minutes, seconds and hundredths.
 */
using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;



public static class Utility
{
	/// <summary>
	/// Hashes the UTF-8 bytes with MD5 and writes each of the 16 bytes as two zero-padded lowercase
	/// hex digits, which gives 32 characters.
	/// </summary>
	public static string Md5Sum(string strToEncrypt)
	{
		System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);
		
		// hash bytes
		System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);
		
		// Convert the hashed bytes to a string (base 16)
		string hashString = string.Empty;
		
		for (int i = 0; i < hashBytes.Length; i++)
		{
			hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}
		 
		return hashString.PadLeft(32, '0');
	}

	/// <summary>
	/// Numbers 1 to 6 map to colour names; any other number returns "invisible".
	/// </summary>
	public static string GetColorFromNumber(int colorNumber)
	{
		switch(colorNumber)
		{
		case 1:
			return "Blanc";
		case 2:
			return "Jaune";
		case 3:
			return "Rouge";
		case 4:
			return "Brun";
		case 5:
			return "Noir";
		case 6:
			return "Vert";	
		default:
			return "invisible";
		}

	}

	/// <summary>
	/// Times under 60 s format as ss:dd, longer ones as mm:ss:dd; for example, 75.456 gives
	/// 01:15:46.
	/// </summary>
	public static string MakeNiceTimeString(float time)
	{
		string timeString = string.Empty;

		if(time < 60.0f)
		{
			timeString = GetSeconde(time) + ":" + GetDecimal(time);
		}
		else
		{
			timeString = GetMinute(time) + ":" + GetSeconde(time) + ":" + GetDecimal(time);
		}
		
		return timeString;
		
	}
	
	public static string GetMinute(float time)
	{
		string minute = string.Empty;
		minute = ((int)(time/60.0f)).ToString();		
		if(minute.Length <= 1)
		{
			minute = "0" + minute;
		}
		return minute;
	}
	

	public static string GetSeconde(float time)
	{
		string sec = string.Empty;

		sec = ((int)time%60).ToString();
		if(sec.Length <= 1)
		{
			sec = "0" + sec;
		}
		return sec;
	}

	private static string GetDecimal(float time)
	{
		string dec = string.Empty;
		
		// Rounds the hundredths, so 0.996 s becomes "100", which the branch below clamps to "99".
		dec = ((time-(int) time)*100).ToString("F0");
		if(dec.Length <= 1)
		{
			dec = "0" + dec;
		}
		else if(dec.Length >= 3) //edge case when rounding reaches 100
		{
			dec = "99";
		}
		return dec;
	}
}
