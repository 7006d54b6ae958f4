/*
 * A serializable pair of grid coordinates. new IntVector2() is the undefined value that marks "no
 * cell yet" (isDefined is false); a value made from coordinates, or by +, is defined.
 */
[System.Serializable]
public struct IntVector2
{
	public int x;
	public int y;

	private bool defined;

	public IntVector2(int x, int y)
	{
		this.x = x;
		this.y = y;
		defined = true;
	}

	public static IntVector2 right { get { return new IntVector2(1, 0); } }

	public static IntVector2 up { get { return new IntVector2(0, 1); } }

	public bool isDefined()
	{
		return defined;
	}

	public static IntVector2 operator +(IntVector2 a, IntVector2 b)
	{
		return new IntVector2(a.x + b.x, a.y + b.y);
	}

	public override string ToString()
	{
		return "(" + x + ", " + y + ")";
	}
}
