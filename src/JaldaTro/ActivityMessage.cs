/*
 * Wraps one text string in a serializable object, set at construction.
 */
using System;

namespace JaldaTro
{
	[Serializable]
	public class ActivityMessage
	{
		public ActivityMessage(string text)
		{
			this.text = text;
		}
		public string text;

	}
}
