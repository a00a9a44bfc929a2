/*
 * Stores an integer x, y pair that setXY assigns together.
 */
using UnityEngine;

public class Vec2 : MonoBehaviour
{
	public int x, y;

	public void setXY (int xx, int yy)
	{
		x = xx;
		y = yy;
	}
}
