// Stand-in for TextFx: a UI text whose animation manager records which animation was asked to play and when it starts.
using UnityEngine;

namespace TextFx
{
	public class TextFxUGUI : MonoBehaviour
	{
		public string text;
		public TextFxAnimationManager AnimationManager = new TextFxAnimationManager();
	}

	public class TextFxAnimationManager
	{
		public bool Playing { get; private set; }
		public int AnimationIndex { get; private set; }
		public float StartTime { get; private set; }

		public void PlayAnimation(float delay = 0f, int animationIndex = 0)
		{
			Playing = true;
			AnimationIndex = animationIndex;
			StartTime = Time.time + delay;
		}
	}
}
