/*
 * Shows the how-to-play screen for the current mode, centred and scaled by Global.ScreenScale,
 * with a fade in and a fade out. It sets isDone after waitTime on the last image or on any key
 * press. Callers poll isDone; nothing here hides or destroys the component.
 */
using UnityEngine;
using System.Collections.Generic;

public class Transition : MonoBehaviour
{
	#region Constants and Fields

	public bool isDone { get; private set; }

	private List<Texture2D> images = new List<Texture2D>();
	private float waitTime = 4.0f;
	private float transitionTime = 0.5f;
	private float elapsedTime;
	private int imageIndex;

	#endregion
	
	#region Initializable Members

	void Start()
	{
		this.isDone = false;

		switch(GameData.GameMode)
		{
			case GameMode.Classic:
				images.Add((Texture2D)Resources.Load("Screens/HTPArcade", typeof(Texture2D)));
				break;		
			case GameMode.Timer:
				images.Add((Texture2D)Resources.Load("Screens/HTPTimeTrial", typeof(Texture2D)));
				break;
			case GameMode.Zombie:
				images.Add((Texture2D)Resources.Load("Screens/HTPZombie", typeof(Texture2D)));
				break;
			default:
				// No image is added for other modes, so OnGUI draws nothing and the transition
				// finishes at once.
				this.isDone = true;
				break;
		}
	}
	
	#endregion
	
	#region Updatable Members
	
	void Update()
	{
		this.elapsedTime += Time.deltaTime;

		// With a single image the index stays 0, isDone is set at 4 s, and elapsed time keeps
		// growing.
		if(this.elapsedTime >= this.waitTime)
		{
			if(imageIndex < this.images.Count - 1)
			{
				imageIndex++;
				this.elapsedTime = 0;
			}
			else
			{
				this.isDone = true;
			}
		}
		
		if(Input.anyKeyDown)
		{
			this.isDone = true;
		}
	}
	
	void OnGUI()
	{
		if(images.Count > 0)
		{
			GUI.DrawTexture(new Rect(Screen.width / 2.0f - images[imageIndex].width * Global.ScreenScale / 2, Screen.height / 2.0f - images[imageIndex].height * Global.ScreenScale / 2, images[imageIndex].width * Global.ScreenScale, images[imageIndex].height * Global.ScreenScale), images[imageIndex]);
			
			// Fade in: the shadow is 1 at 0 s, 0.5 at 0.25 s and 0 at 0.5 s.
			if(this.elapsedTime <= this.transitionTime)
			{
				Global.ShadowBackground(1 - (this.elapsedTime / this.transitionTime));
			}
			
			// Fade out starts at 3.5 s, reaching 0.5 at 3.75 s and 1 at 4 s.
			if(this.elapsedTime >= this.waitTime - this.transitionTime)
			{
				Global.ShadowBackground((this.elapsedTime - (this.waitTime - this.transitionTime)) / this.transitionTime);
			}
		}
	}
	
	#endregion
}
