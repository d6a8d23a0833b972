/*
 * Base for interactive objects; Action, Look and LookLost do nothing by default.
 */
using UnityEngine;

public class CoreAction : MonoBehaviour {

	public virtual void Action(string msg)
	{
	}

	public virtual void Look(string msg)
	{
	}

	public virtual void LookLost(string msg)
	{
	}

}
