// Stand-in for Unity's UnityEngine (not the real engine): Application, Debug, PlayerPrefs (in memory), WWW (real HTTP GET), QualitySettings, RenderSettings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Application
	{
		// takes effect at the end of the frame (Host.Frame)
		public static void LoadLevel(string aName) { Host.sPendingLevel = aName; }
		/// <summary>
		/// Always 1 here; Unity reports how much of a streamed level has downloaded.
		/// </summary>
		public static float GetStreamProgressForLevel(string aName) { return 1f; }
		/// <summary>
		/// No page script runs here: the call is printed and handed to Host.ExternalCallHandler,
		/// where Unity calls the page's JavaScript function of that name.
		/// </summary>
		public static void ExternalCall(string aFunctionName, params object[] aArgs)
		{
			string lLine = "ExternalCall " + aFunctionName;
			foreach (object a in aArgs) lLine += " " + a;
			Host.Print(lLine);
			if (Host.ExternalCallHandler != null) Host.ExternalCallHandler(aFunctionName, aArgs);
		}
	}

	public static class Debug
	{
		public static void Log(object aMessage) { Host.Print(aMessage == null ? "Null" : aMessage.ToString()); }
		public static void LogError(object aMessage) { Host.Print("error: " + (aMessage == null ? "Null" : aMessage.ToString())); }
	}

	// the game keeps only ints
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> sValues = new Dictionary<string, int>();

		public static int GetInt(string aKey, int aDefault) { int v; return sValues.TryGetValue(aKey, out v) ? v : aDefault; }
		public static void SetInt(string aKey, int aValue) { sValues[aKey] = aValue; }
		public static void DeleteAll() { sValues.Clear(); }
	}

	public class WWW
	{
		static readonly HttpClient sClient = new HttpClient();
		internal readonly Task<string> mTask;
		string mData = "", mError;
		bool mReported;

		public WWW(string aUrl)
		{
			Host.Print("WWW GET " + aUrl);
			mTask = Task.Run(async () =>
			{
				HttpResponseMessage r = await sClient.GetAsync(aUrl);
				string body = await r.Content.ReadAsStringAsync();
				if (!r.IsSuccessStatusCode) mError = "HTTP " + (int)r.StatusCode;
				return body;
			});
			Host.sRequests.Add(this);
		}

		public bool isDone { get { return Poll(); } }
		public string data { get { Poll(); return mData; } }

		// on the game's thread: when the answer is there, keep it and print it once
		internal bool Poll()
		{
			if (!mTask.IsCompleted) return false;
			if (!mReported)
			{
				mReported = true;
				if (mTask.IsFaulted) mError = mTask.Exception.GetBaseException().Message;
				else mData = mTask.Result;
				Host.Print(mError == null ? "WWW answer " + mData : "WWW error " + mError);
			}
			return true;
		}
	}

	public enum QualityLevel { Fastest = 0, Good = 3, Fantastic = 5 }

	public static class QualitySettings
	{
		public static QualityLevel currentLevel = QualityLevel.Good;
	}

	public static class RenderSettings
	{
		public static Material skybox;
	}
}
