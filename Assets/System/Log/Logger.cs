/*
 * Appends each message, stamped with local time, to ErrorLog.txt in the persistent data folder,
 * ignoring any file error, and always also logs it through Debug.LogError.
 */
using UnityEngine;
using System;
using System.IO;

namespace System.Log
{
	public class Logger
	{
		public static void ErrorLog(string message)
		{
			try
			{
				Directory.CreateDirectory(Application.persistentDataPath);
				File.AppendAllText(Path.Combine(Application.persistentDataPath, "ErrorLog.txt"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine);
			}
			catch (Exception)
			{
			}
			Debug.LogError(message);
		}
	}
}
