/*
 * Toggles the scene's MenuControl pause state when activated, and does nothing if Start found no
 * MenuControl.
 */
using UnityEngine;

public class MenuHider : CoreAction {

	private MenuControl menuController;

	void Start()
	{
		menuController = GameObject.FindObjectOfType<MenuControl> ();
	}

	public override void Action(string msg)
	{
		if(menuController != null)
		{
			menuController.PauseChange ();
		}
	}
}
