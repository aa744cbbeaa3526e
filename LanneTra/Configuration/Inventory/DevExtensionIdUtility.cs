/*
 * Derives an identifier string for a developer extension directory from its name and a sorted
 * listing of its files. CalculateId feeds relative paths, sizes and last-write times into SHA-1.
 * CalculateIdXXX instead writes full paths, sizes and every file's contents into a
 * MurMurHashCalculator.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace LanneTra.Configuration.Inventory
{
	internal static class DevExtensionIdUtility
	{
		public static string CalculateId(DirectoryInfo devExtensionDirectory)
		{
			using (var hash = SHA1.Create())
			{
				var nameBytes = Encoding.UTF8.GetBytes(devExtensionDirectory.Name);
				hash.TransformBlock(nameBytes, 0, nameBytes.Length, nameBytes, 0);
				// Paths are made relative by cutting off the directory's own full path, so
				// C:\ext\a\sub\f.txt under C:\ext\a becomes \sub\f.txt. Sorting makes the id
				// independent of enumeration order.
				var files = devExtensionDirectory.EnumerateFiles("*", SearchOption.AllDirectories)
					.Select(f =>
						new
						{
							Fn = f.FullName.Substring(devExtensionDirectory.FullName.Length),
							Ln = f.Length,
							Lwd = f.LastWriteTimeUtc.ToBinary()
						}).OrderBy(c => c.Fn, PathStringComparer.DefaultComparer).ToArray();
				for (var i = 0; i < files.Length; i++)
				{
					var file = files[i];
					var fileNameBytes = Encoding.UTF8.GetBytes(file.Fn);
					var lengthBytes = BitConverter.GetBytes(file.Ln);
					var timeBytes = BitConverter.GetBytes(file.Lwd);
					hash.TransformBlock(fileNameBytes, 0, fileNameBytes.Length, fileNameBytes, 0);
					hash.TransformBlock(lengthBytes, 0, lengthBytes.Length, lengthBytes, 0);

					// The last file's timestamp goes through TransformFinalBlock, which completes
					// the hash so hash.Hash can be read afterwards.
					if (i != files.Length - 1)
						hash.TransformBlock(timeBytes, 0, timeBytes.Length, timeBytes, 0);
					else
						hash.TransformFinalBlock(timeBytes, 0, timeBytes.Length);
				}

				// The twenty SHA-1 bytes become forty lowercase hex characters once the dashes are
				// removed.
				return BitConverter.ToString(hash.Hash).Replace("-", "").ToLower();
			}
		}

		public static string CalculateIdXXX(DirectoryInfo devExtensionDirectory)
		{
			using (var hash = new MurMurHashCalculator())
			{
				hash.Write(devExtensionDirectory.Name);
				var files = devExtensionDirectory.EnumerateFiles("*", SearchOption.AllDirectories)
					.Select(f => new {Fn = f.FullName, Ln = f.Length})
					.OrderBy(c => c.Fn, PathStringComparer.DefaultComparer)
					.ToArray();
				for (var i = 0; i < files.Length; i++)
				{
					var file = files[i];
					hash.Write(file.Fn);
					hash.Write(file.Ln);
					// File contents are streamed into the hasher, so a change to any byte changes
					// the result even when size and path stay the same.
					using (var stream = File.OpenRead(file.Fn))
						stream.CopyTo(hash);
				}

				return hash.GetShortMHashString("x");
			}
		}
	}
}
