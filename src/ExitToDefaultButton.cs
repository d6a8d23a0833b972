/*
 * When activated, tells the SaveManager singleton to return to the default movie.
 */
using UnityEngine;

public class ExitToDefaultButton : CoreAction {

	public override void Action (string msg)
	{
		SaveManager.Instance.ReturnToDefaultMovie ();
	}
}
