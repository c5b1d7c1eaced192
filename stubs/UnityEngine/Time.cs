// Stand-in for Unity's UnityEngine (not the real engine): Time (advanced by Host.Frame; game time, not wall time).
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;

		internal static void Advance(float aFrameTime)
		{
			deltaTime = aFrameTime * timeScale;
			realtimeSinceStartup += aFrameTime;
			time += deltaTime;
		}
		internal static void Reset() { deltaTime = time = realtimeSinceStartup = 0f; timeScale = 1f; fixedDeltaTime = 0.02f; }
	}
}
