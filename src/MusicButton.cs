/*
 * Keeps isActive as the inverse of SoundManager's background mute flag, reading it on Awake and
 * writing it back after each Toggle.
 */
using UnityEngine;

public class MusicButton : ToggleButton
{	
	private void Awake ()
	{
		isActive = !SoundManager.Instance.MuteBackgroundSound;
	}
	
	protected override void Toggle ()
	{
		base.Toggle();
		SoundManager.Instance.MuteBackgroundSound = !isActive;
	}
}
