/*
 * Base for screen states. It adds a flag that handlers set to drop repeated input, an overridable
 * back action, and a shared button sound.
 */
using Assets.Scripts.Common;
using Assets.Scripts.Model;
using UnityEngine;

namespace Assets.Scripts.Runtime
{
	public abstract class GameState : GenericState
	{
		protected bool ignoreEvents;

		public virtual void OnBack()
		{
		}

		protected void PlayButtonSound()
		{
			Sounds.PlaySound("Button");
		}
	}
}
