/*
 * When activated, asks the SaveManager singleton to go back to the previous movie.
 */
using UnityEngine;

public class ReturnButton : CoreAction {

	public override void Action (string msg)
	{
		SaveManager.Instance.ReturnToPrevious ();
	}
}
