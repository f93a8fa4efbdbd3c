namespace Zentevo.Tools.GPS
{
	/// <summary>
	/// Notation A: degrees, minutes and seconds. Each field is text of a fixed width; a new
	/// coordinate holds the placeholder in every digit position.
	/// </summary>
	public class A
	{
		public string LatitudeDegrees = Empty(2);
		public string LatitudeMinutes = Empty(2);
		public string LatitudeSeconds = Empty(2);
		public string LongitudeDegrees = Empty(3);
		public string LongitudeMinutes = Empty(2);
		public string LongitudeSeconds = Empty(2);

		internal static string Empty(int length)
		{
			return new string(GPSCoordinates.Placeholder, length);
		}

		public bool IsValid()
		{
			return Tools.IsGpsNumberOk(LatitudeDegrees, 2, 90) && Tools.IsGpsNumberOk(LatitudeMinutes, 2, 59)
				&& Tools.IsGpsNumberOk(LatitudeSeconds, 2, 59) && Tools.IsGpsNumberOk(LongitudeDegrees, 3, 180)
				&& Tools.IsGpsNumberOk(LongitudeMinutes, 2, 59) && Tools.IsGpsNumberOk(LongitudeSeconds, 2, 59);
		}
	}

	/// <summary>
	/// Notation B: degrees and minutes with two decimals (HMinutes holds the hundredths).
	/// </summary>
	public class B
	{
		public string LatitudeDegrees = A.Empty(2);
		public string LatitudeMinutes = A.Empty(2);
		public string LatitudeHMinutes = A.Empty(2);
		public string LongitudeDegrees = A.Empty(3);
		public string LongitudeMinutes = A.Empty(2);
		public string LongitudeHMinutes = A.Empty(2);

		public bool IsValid()
		{
			return Tools.IsGpsNumberOk(LatitudeDegrees, 2, 90) && Tools.IsGpsNumberOk(LatitudeMinutes, 2, 59)
				&& Tools.IsGpsNumberOk(LatitudeHMinutes, 2, 99) && Tools.IsGpsNumberOk(LongitudeDegrees, 3, 180)
				&& Tools.IsGpsNumberOk(LongitudeMinutes, 2, 59) && Tools.IsGpsNumberOk(LongitudeHMinutes, 2, 99);
		}
	}

	/// <summary>
	/// Notation C: decimal degrees; DecimalMinutes holds the five digits after the comma.
	/// </summary>
	public class C
	{
		public string LatitudeDegrees = A.Empty(2);
		public string LatitudeDecimalMinutes = A.Empty(5);
		public string LongitudeDegrees = A.Empty(3);
		public string LongitudeDecimalMinutes = A.Empty(5);

		public bool IsValid()
		{
			return Tools.IsGpsNumberOk(LatitudeDegrees, 2, 90) && Tools.IsGpsNumberOk(LatitudeDecimalMinutes, 5, 99999)
				&& Tools.IsGpsNumberOk(LongitudeDegrees, 3, 180) && Tools.IsGpsNumberOk(LongitudeDecimalMinutes, 5, 99999);
		}
	}
}
