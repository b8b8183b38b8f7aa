/*
 * Flags enum of axes; Both is the union of Horizontal and Vertical.
 */
using UnityEngine;


[System.Flags]
public enum Direction {
	
	None = 0,
	Horizontal = 1,
	Vertical = 2,
	Both = 3
}
