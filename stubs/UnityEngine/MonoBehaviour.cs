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

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }
		/// <summary>
		/// Only the IEnumerator overload exists here; Unity can also stop a coroutine by its
		/// Coroutine handle or by method name.
		/// </summary>
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in coroutines.ToArray()) if (c.routine == routine) EngineLoop.EndCoroutine(c);
		}
		public void StopAllCoroutines() { foreach (Coroutine c in coroutines.ToArray()) EngineLoop.EndCoroutine(c); }
	}
}
