/*
 * Lists the two button choices, Play and Exit.
 */
using UnityEngine;

public enum ButtonsGUI {
	Play,
	Exit
};
