using System;
using UnityEngine;

/// <summary>
/// The host: builds and starts the scene, then reads the commands of the README from standard input.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Debug.Listener = (message, type) => Console.WriteLine(type == LogType.Log ? message : "[" + type + "] " + message);
		Scene.Load();
		Host.Run("wait 0");
		string line;
		while (!Application.isQuitting && (line = Console.ReadLine()) != null)
		{
			if (!Host.Run(line))
				break;
		}
	}
}
