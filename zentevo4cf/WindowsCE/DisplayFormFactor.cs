namespace Zentevo.WindowsCE
{
	/// <summary>
	/// The screen's form factor: Portrait is taller than wide, Direct is square, QVGA is a
	/// landscape screen of at most 240 rows, Landscape any larger landscape screen.
	/// </summary>
	public enum DisplayFormFactor
	{
		Portrait,
		Landscape,
		Direct,
		QVGA
	}
}
