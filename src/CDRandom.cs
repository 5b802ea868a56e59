/// <summary>
/// Game-wide random numbers.
/// </summary>
public static class CDRandom
{
	#region title=Publiс interfaces.
	/// <summary>
	/// An int in [min, maxExclusive); min itself when the range is empty.
	/// </summary>
	public static int randomValue(int min, int maxExclusive)
	{
		if (maxExclusive <= min)
		{
			return min;
		}
		return random.Next(min, maxExclusive);
	}
	#endregion

	private static readonly System.Random random = new System.Random();
}
