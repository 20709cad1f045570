/*
 * Computes a CRC-32 of a file's contents as lowercase hex, two digits per hash byte, opening it
 * read-only while letting other processes write.
 */
using System;
using System.IO;
using DamienG.Security.Cryptography;

namespace ObdaLin.Connect.SDK.Client.Tools
{
	public class HashTools
	{
		public static String Crc32(String path)
		{
			Crc32 crc32 = new Crc32();
			String hash = String.Empty;
			using (FileStream stream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				foreach (byte b in crc32.ComputeHash(stream))
				{
					hash += b.ToString("x2").ToLower();
				}
			}
			return hash;
		}
	}
}
