/*
 * Starts its Soundtrack through SountrackManager when the object starts, if playOnStart is set.
 * hasLayers reports whether the assigned soundtrack is of the Layered type.
 */
using UnityEngine;
using UnityEngine.Animations;

namespace JaldaTro
{
	public class SoundtrackTrigger : MonoBehaviour
	{
		public Soundtrack soundtrack;
		public bool playOnStart = true;
		public bool endOnSceneChange = true;
		public string playLayer = "";

		bool hasLayers()
		{
			if (soundtrack != null && soundtrack.soundtrackType == SoundtrackType.Layered)
			{
				return true;
			}
			return false;
		}
		void Start()
		{
			if (playOnStart)
			{
				SountrackManager.PlayTrack(soundtrack, endOnSceneChange, playLayer);
			}
		}
	}
}
