/*
 * A GUI texture button that flips isActive on each touch that begins inside it and swaps between
 * the texture captured at Start and textureOff. Derived classes override Toggle to react to the
 * new state.
 */
using UnityEngine;

public class ToggleButton : MonoBehaviour 
{
	#region Constants and Fields

	private Texture textureBase;

	public Texture textureHover;
	public Texture textureOff;
	public Texture textureOffHover;
	
	/// <summary>
	/// Starts active; if it is false by Start, textureOff is shown at launch.
	/// </summary>
	protected bool isActive = true;
	
	#endregion
	
	#region Initializable Members
	
	void Start() 
	{
		this.textureBase = this.guiTexture.texture;

		if(this.textureOff != null && !this.isActive)
		{
			this.guiTexture.texture = this.textureOff;
		}
	}
	
	#endregion
	
	#region Updatable Members	
	
	void Update()
	{
		foreach(Touch touch in Input.touches)
		{
			if(touch.phase == TouchPhase.Began)
			{
				// Buttons
				if(this.guiTexture.HitTest(touch.position))
				{
					this.Toggle();
				}
			}
		}
	}
	
	#endregion
	
	#region Support methods
	
	/// <summary>
	/// The state is flipped before the texture is chosen. A null texture for the new state leaves
	/// the current one shown.
	/// </summary>
	protected virtual void Toggle()
	{
		this.isActive = !this.isActive;

		if(this.textureBase != null && this.isActive)
		{
			this.guiTexture.texture = this.textureBase;
		}
		else if(this.textureOff != null && !this.isActive)
		{
			this.guiTexture.texture = this.textureOff;
		}
	}
	
	#endregion
}
