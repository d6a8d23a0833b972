/*
 * Enumerates five targets for moving between the players, resume and menu.
 */
using UnityEngine;

public enum Navigation {
	Player360,
	PlayerFlat,
	Resume,
	Menu,
	ChangeVideo
};
