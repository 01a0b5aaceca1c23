public static class BlueEnum
{
	/// <summary>
	/// True when the two flag sets share any flag, so the arguments may come in either order.
	/// </summary>
	public static bool Has(DamageType a, DamageType b)
	{
		return (a & b) != 0;
	}

	/// <summary>
	/// The opposite direction (North and South, East and West); None stays None.
	/// </summary>
	public static EnterDirection ReverseDirection(this EnterDirection direction)
	{
		if (direction == EnterDirection.None)
		{
			return EnterDirection.None;
		}
		return (EnterDirection)(((int)direction + 1) % 4 + 1);
	}
}
