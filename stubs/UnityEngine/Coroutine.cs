// Stand-in for the engine's Coroutine, written for this port: a routine of a script that the frame
// loop resumes once a frame, when what it yielded no longer waits. Yielding a Coroutine waits for it.
using System.Collections;

namespace UnityEngine
{
	public sealed partial class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour m_owner;
		readonly IEnumerator m_routine;
		object m_waitFor;
		int m_frame;
		internal bool m_done;

		internal Coroutine(MonoBehaviour p_owner, IEnumerator p_routine)
		{
			m_owner = p_owner;
			m_routine = p_routine;
		}

		internal override bool KeepWaiting()
		{
			return !m_done;
		}

		/// <summary>
		/// Resumes the routine if what it waits for is over, at the earliest in the next frame.
		/// </summary>
		internal void Resume()
		{
			if (m_done) return;
			YieldInstruction __instruction = m_waitFor as YieldInstruction;
			if (m_frame == Time.frameCount || __instruction != null && __instruction.KeepWaiting()) return;
			Step();
		}

		internal void Step()
		{
			bool __more;
			try
			{
				__more = m_routine.MoveNext();
			}
			catch (System.Exception __exception)
			{
				Debug.LogException(__exception);
				__more = false;
			}
			if (!__more)
			{
				m_done = true;
				m_owner.m_coroutines.Remove(this);
				return;
			}
			m_waitFor = m_routine.Current;
			m_frame = Time.frameCount;
			YieldInstruction __instruction = m_waitFor as YieldInstruction;
			if (__instruction != null) __instruction.KeepWaiting();
		}
	}
}
