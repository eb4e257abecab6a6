/*
 * A rectangle in texture coordinates: left, top, right and bottom edges from 0 to 1.
 */
public class UVRect
{
	public float l, t, r, b;
}
