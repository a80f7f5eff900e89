/*
 * Asset describing a music track; SountrackManager.PlayTrack uses its audioClip, loop flag, fadeIn
 * flag and fadeTime in seconds.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using System.Collections.Generic;

namespace JaldaTro
{
	[CreateAssetMenu(fileName = "Soundtrack", menuName = ("JaldaTro/Soundtrack"), order = 3)]
	public class Soundtrack : SerializedScriptableObject
	{
		public SoundtrackType soundtrackType;
		public AudioClip audioClip;
		public List<AudioClip> audioClips;
		public bool fadeIn;
		public bool loop = true;
		public float fadeTime = 1;
	}
}
