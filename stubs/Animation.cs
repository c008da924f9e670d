// Stand-in for Unity's Animator and legacy Animation (UnityEngine): they keep what they are told to play, and animate nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public bool applyRootMotion;
		public string state;

		public void Play(string stateName) => this.state = stateName;
	}

	public class AnimationState
	{
		public float speed = 1f;
		public float time;
		public float length;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		/// <summary>
		/// Unknown names get states; Unity returns null.
		/// </summary>
		public AnimationState this[string name] => this.states.TryGetValue(name, out AnimationState s) ? s : this.states[name] = new AnimationState();
		public void Play(string animation)
		{
		}
	}
}
