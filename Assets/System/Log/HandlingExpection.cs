/*
 * Keeps one lazily made instance whose constructor sends every unhandled exception of the app
 * domain to Logger.ErrorLog; nothing is hooked until Instance is first read.
 */
using System;

namespace System.Log
{
	public class HandlingExpection
	{
		private static HandlingExpection instance;

		public static HandlingExpection Instance
		{
			get
			{
				if (instance == null)
					instance = new HandlingExpection();
				return instance;
			}
		}

		private HandlingExpection()
		{
			AppDomain.CurrentDomain.UnhandledException += OnUnhandled;
		}

		private void OnUnhandled(object sender, UnhandledExceptionEventArgs e)
		{
			Logger.ErrorLog(e.ExceptionObject.ToString());
		}
	}
}
