// Stand-in for Unity's MonoBehaviour (Invoke, coroutines, print) and the yield instructions.
using System.Collections;

namespace UnityEngine
{
	/// <summary>
	/// MonoBehaviour forwards Invoke timers and coroutines to EngineDriver, which holds them and
	/// steps each Coroutine by the wait kind it last yielded.
	/// </summary>
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	/// <summary>A running coroutine; the engine steps it (see EngineDriver).</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal int waitKind;      // 0 frame, 1 seconds, 2 end of frame, 3 fixed update, 4 another coroutine
		internal int resumeFrame;
		internal double resumeTime;
		internal Coroutine waitFor;
		internal Coroutine() { }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, enabledCalled;

		public static void print(object message) { Debug.Log(message); }

		public void Invoke(string methodName, float time) { EngineDriver.AddInvoke(this, methodName, time, -1); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineDriver.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { EngineDriver.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { EngineDriver.CancelInvoke(this, methodName); }

		public Coroutine StartCoroutine(string methodName) { return EngineDriver.StartCoroutine(this, methodName); }
		public Coroutine StartCoroutine(IEnumerator routine) { return EngineDriver.StartCoroutine(this, routine, null); }
		public void StopCoroutine(string methodName) { EngineDriver.StopCoroutines(this, c => c.methodName == methodName); }
	}
}
