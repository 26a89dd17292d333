/*
 * Entry scene that asks to load the Title scene on each main update.
 */
using UnityEngine;

public class GameStart : Garrimex.BaseScene
{
	void Start()
	{

	}
	
	public override void UpdateMain()
	{
		GameManager.LoadScene("Title");
	}
}
