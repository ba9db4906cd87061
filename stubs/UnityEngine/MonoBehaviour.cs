// Stand-in for the Unity engine (UnityEngine): script components, coroutines and yield instructions.
// Not the engine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingFor;
		internal float resumeTime;
		internal int resumeFrame;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		[System.NonSerialized] internal bool awoken;
		[System.NonSerialized] internal bool started;
		[System.NonSerialized] internal bool enableSent;
		[System.NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName)
		{
			IEnumerator routine = EngineLoop.InvokeForEnumerator(this, methodName);
			return routine == null ? null : EngineLoop.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in coroutines.ToArray()) if (c.routine == routine) EngineLoop.EndCoroutine(c);
		}
		/// <summary>As in the engine, this stops only the coroutines started by that name.</summary>
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in coroutines.ToArray()) if (c.methodName == methodName) EngineLoop.EndCoroutine(c);
		}
		public void StopAllCoroutines() { foreach (Coroutine c in coroutines.ToArray()) EngineLoop.EndCoroutine(c); }
	}
}
