/*
 * A serializable sprite with an x and y position, editable in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class Icon  {

	public float x;
	public float y;
	public Sprite sprite;
}
