using System.Collections;
using UnityEngine;

namespace GameLibrary
{
	/// <summary>
	/// Holds back the tweens of its object: when the object is enabled they stop, and after
	/// delayTime seconds they start again, each with its own delay on top.
	/// </summary>
	public class Delay : MonoBehaviour
	{
		public float delayTime;

		private void OnEnable()
		{
			UITweener[] tweens = GetComponents<UITweener>();
			foreach (UITweener tween in tweens)
			{
				tween.enabled = false;
			}
			StartCoroutine(Resume(tweens));
		}

		private IEnumerator Resume(UITweener[] tweens)
		{
			yield return new WaitForSeconds(delayTime);
			foreach (UITweener tween in tweens)
			{
				tween.Reset();
				tween.enabled = true;
			}
		}
	}
}
