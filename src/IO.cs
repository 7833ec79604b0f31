using System.IO;
using UnityEngine;

/// <summary>
/// Files under Application.persistentDataPath.
/// </summary>
public static class IO
{
	/// <summary>
	/// The file's lines, or null when there is no such file.
	/// </summary>
	public static string[] read_file(string name)
	{
		string path = Path.Combine(Application.persistentDataPath, name);
		return File.Exists(path) ? File.ReadAllLines(path) : null;
	}
}
