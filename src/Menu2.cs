/*
 * Mode-select menu: Start subscribes handlers to the click events of three BoxButton objects,
 * where each handler only sets GameData.GameMode, and fills three high-score labels from
 * PlayerPrefs, showing 0 when no score is stored. Update accumulates elapsed time and reloads the
 * "Menu" scene on Escape, and OnGUI uses that time to fade a shadow overlay out over the first
 * half second.
 */
using UnityEngine;
using System;

public class Menu2 : MonoBehaviour
{
	private float elapsedTime;
	private float transitionTime = 0.5f;
	
	private void Start ()
	{
		// Register a function for the clicked event for each buttons
		GameObject.Find("ArcadeButton").GetComponent<BoxButton>().Clicked += new EventHandler(classic_Clicked);
		GameObject.Find("TimeTrialButton").GetComponent<BoxButton>().Clicked += new EventHandler(timer_Clicked);
		GameObject.Find("ZombieButton").GetComponent<BoxButton>().Clicked += new EventHandler(Zombie_Clicked);
	
		// Updates the high score labels
		GameObject.Find("ArcadeHighScore").guiText.text = PlayerPrefs.GetInt("ArcadeHighScore", 0).ToString();
        GameObject.Find("TimeTrialHighScore").guiText.text = PlayerPrefs.GetInt("TimeTrialHighScore", 0).ToString();
        GameObject.Find("ZombieHighScore").guiText.text = PlayerPrefs.GetInt("ZombieHighScore", 0).ToString();
		
		Global.ScaleGui();
		Tool.ScaleFont();
	}
	
	// Switch to classic mode
	private void classic_Clicked (object sender, EventArgs e)
	{
		GameData.GameMode = GameMode.Classic;
	}	
	
	// Switch to Timer mode
	private void timer_Clicked (object sender, EventArgs e)
	{
		GameData.GameMode = GameMode.Timer;
	}
	
	// Switch to Zombie mode
	private void Zombie_Clicked (object sender, EventArgs e)
	{
		GameData.GameMode = GameMode.Zombie;
	}

	private void Update ()
	{
		elapsedTime += Time.deltaTime;
	
		if(Input.GetKeyDown(KeyCode.Escape))
		    Application.LoadLevel("Menu");
    }
	
	private void OnGUI ()
	{
		// At 0.25 s the overlay strength is 1 - 0.25 / 0.5 = 0.5, and once 0.5 s have passed
		// nothing is drawn.
		if(elapsedTime <= transitionTime)
			Global.ShadowBackground(1f - (elapsedTime / transitionTime));
	}
}
