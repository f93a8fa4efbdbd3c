using System;

namespace Zentevo.Tools.GPS
{  
    public class GPSCalc
    {
        #region general

        /// <summary>
        /// Finds the current culture's decimal separator by formatting 1.23 and looking for a dot;
        /// a culture without a dot is taken to use a comma.
        /// </summary>
        private static char DecimalSeparator
        {
            get
            {
                string s = Convert.ToString(1.23);
                if (s.IndexOf('.') != -1)
                    return '.';
                else
                    return ',';
            }
        }

        /// <summary>
        /// Names the source layout for Get; each value other than None converts that layout into
        /// the other two.
        /// </summary>
        public enum Mode
        {
            /// <summary>
            /// None matches no branch in Get, so all three arguments stay as they were passed.
            /// </summary>
            None = -1,
            AtoBC = 0,
            BtoAC = 1,
            CtoAB = 2
        }

        /// <summary>
        /// Pairs a source and a destination layout type from GPSCoordinates.
        /// </summary>
        public struct ModeEx
        {
            public GPSCoordinates.Type Source;
            public GPSCoordinates.Type Destination;

            public ModeEx(GPSCoordinates.Type source, GPSCoordinates.Type destination)
            {
                Source = source;
                Destination = destination;
            }
        }

        #endregion

        #region public

        /// <summary>
        /// Calculates the other coordinates from the source coordinates given by the mode
        /// </summary>
        /// <param name="mode">Direction of the calculation</param>
        public static void Get(Mode mode, ref A a, ref B b, ref C c)
        {
            // Only the two layouts that are not the source are assigned; the source object is read
            // but not replaced.
            if (mode == Mode.AtoBC)
            {
                b = GPSCalc.GetB(a);
                c = GPSCalc.GetC(a);
            }
            else if (mode == Mode.BtoAC)
            {
                a = GPSCalc.GetA(b);
                c = GPSCalc.GetC(b);
            }
            else if (mode == Mode.CtoAB)
            {
                a = GPSCalc.GetA(c);
                b = GPSCalc.GetB(c);
            }
        }

        /// <summary>
        /// Calculates B coordinates by C coordinates
        /// </summary>
        /// <param name="c">The C coordinates</param>
        /// <returns>The B coordinates</returns>
        public static B GetB(C c)
        {
            B b = new B();

            // An invalid input yields the B just constructed, with no field set here.
            if (c.IsValid() == false)
                return b;
                
            b.LatitudeDegrees = c.LatitudeDegrees;
            // LatitudeDecimalMinutes is read as the digits after a leading zero, so "12345" parses
            // as 0.12345, and times 60 gives 7.407.
            double tmp = Convert.ToDouble("0" + DecimalSeparator + c.LatitudeDecimalMinutes) * 60;
            // Format "00.00" gives two integer digits, the separator at index 2 and two decimals:
            // 7.407 becomes "07.41", split into "07" and "41"; 0.5 × 60 gives "30.00", split into
            // "30" and "00".
            string LatitudeMinutesPool = tmp.ToString("00.00");
            b.LatitudeMinutes = LatitudeMinutesPool.Substring(0, 2);
            b.LatitudeHMinutes = LatitudeMinutesPool.Substring(3, 2);
            // The longitude half repeats the latitude steps on the Longitude fields.
            b.LongitudeDegrees = c.LongitudeDegrees;
            tmp = Convert.ToDouble("0" + DecimalSeparator + c.LongitudeDecimalMinutes) * 60;
            string LongitudeMinutesPool = tmp.ToString("00.00");
            b.LongitudeMinutes = LongitudeMinutesPool.Substring(0, 2);
            b.LongitudeHMinutes = LongitudeMinutesPool.Substring(3, 2);

            return b;
        }

        /// <summary>
        /// Calculates A coordinates by C coordinates
        /// </summary>
        /// <param name="c">The C coordinates</param>
        /// <returns>The A coordinates</returns>
        public static A GetA(C c)
        {
            A a = new A();

            if (c.IsValid() == false)
                return a;

            a.LatitudeDegrees = c.LatitudeDegrees;
            // This is the same fraction as in GetB(C): "12345" gives 0.12345 × 60 = 7.407, so the
            // minutes become "07" and the seconds Floor(0.407 × 60) = 24, giving "24".
            double tmp = Convert.ToDouble("0" + DecimalSeparator + c.LatitudeDecimalMinutes) * 60;
            a.LatitudeMinutes = Convert.ToInt32(Math.Floor(tmp)).ToString("d2");
            // Whole seconds are taken as the minutes are (rounded down), so they stay within 0-59.
            a.LatitudeSeconds = Convert.ToInt32(Math.Floor((tmp - Math.Floor(tmp)) * 60)).ToString("d2");
            a.LongitudeDegrees = c.LongitudeDegrees;
            tmp = Convert.ToDouble("0" + DecimalSeparator + c.LongitudeDecimalMinutes) * 60;
            a.LongitudeMinutes = Convert.ToInt32(Math.Floor(tmp)).ToString("d2");
            a.LongitudeSeconds = Convert.ToInt32(Math.Floor((tmp - Math.Floor(tmp)) * 60)).ToString("d2");

            return a;
        }

        /// <summary>
        /// Calculates B coordinates by A coordinates
        /// </summary>
        /// <param name="a">The A coordinates</param>
        /// <returns>The B coordinates</returns>
        public static B GetB(A a)
        {
            B b = new B();

            if (a.IsValid() == false)
                return b;

            b.LatitudeDegrees = a.LatitudeDegrees;
            b.LatitudeMinutes = a.LatitudeMinutes;
            // Seconds become hundredths of a minute, rounded to the nearest whole number: "30"
            // gives 30 / 60 × 100 = 50, so "50"; "24" gives 40, so "40". Minutes are copied as
            // they are.
            b.LatitudeHMinutes = Convert.ToInt32(Math.Round(Convert.ToDouble(a.LatitudeSeconds) / 60 * 100)).ToString("d2");
            b.LongitudeDegrees = a.LongitudeDegrees;
            b.LongitudeMinutes = a.LongitudeMinutes;
            b.LongitudeHMinutes = Convert.ToInt32(Math.Round(Convert.ToDouble(a.LongitudeSeconds) / 60 * 100)).ToString("d2");

            return b;
        }

        /// <summary>
        /// Calculates A coordinates by B coordinates
        /// </summary>
        /// <param name="b">The B coordinates</param>
        /// <returns>The A coordinates</returns>
        public static A GetA(B b)
        {
            A a = new A();

            if (b.IsValid() == false)
                return a;

            a.LatitudeDegrees = b.LatitudeDegrees;
            a.LatitudeMinutes = b.LatitudeMinutes;
            // This is the inverse of GetB(A): hundredths "41" give 41 / 100 × 60 = 24.6, rounded
            // to 25; converting that back gives 25 / 60 × 100 = 41.67, rounded to "42".
            a.LatitudeSeconds = Convert.ToInt32(Math.Round(Convert.ToDouble(b.LatitudeHMinutes) / 100 * 60)).ToString("d2");
            a.LongitudeDegrees = b.LongitudeDegrees;
            a.LongitudeMinutes = b.LongitudeMinutes;
            a.LongitudeSeconds = Convert.ToInt32(Math.Round(Convert.ToDouble(b.LongitudeHMinutes) / 100 * 60)).ToString("d2");
            
            return a;
        }

        /// <summary>
        /// Calculates C coordinates by A coordinates
        /// </summary>
        /// <param name="a">The A coordinates</param>
        /// <returns>The C coordinates</returns>
        public static C GetC(A a)
        {
            C c = new C();

            if (a.IsValid() == false)
                return c;

            c.LatitudeDegrees = a.LatitudeDegrees;
            // Minutes and seconds are summed as a fraction of a degree: 30 minutes and 0 seconds
            // give 0.5.
            double tmp = Convert.ToDouble(a.LatitudeSeconds) / 60 / 60 + Convert.ToDouble(a.LatitudeMinutes) / 60;
            // The default ToString of the fraction loses its leading "0" and separator, five zeros
            // are appended and the first five characters kept: 0.5 becomes "5", then "500000",
            // then "50000"; 0 gives "000000" and then "00000".
            string DecimalPool = tmp.ToString().Replace("0" + DecimalSeparator, "") + "00000";
            c.LatitudeDecimalMinutes = DecimalPool.Substring(0, 5);
            c.LongitudeDegrees = a.LongitudeDegrees;
            tmp = Convert.ToDouble(a.LongitudeSeconds) / 60 / 60 + Convert.ToDouble(a.LongitudeMinutes) / 60;
            DecimalPool = tmp.ToString().Replace("0" + DecimalSeparator, "") + "00000";
            c.LongitudeDecimalMinutes = DecimalPool.Substring(0, 5);

            return c;
        }

        /// <summary>
        /// Calculates C coordinates by B coordinates
        /// </summary>
        /// <param name="b">The B coordinates</param>
        /// <returns>The C coordinates</returns>
        public static C GetC(B b)
        {
            C c = new C();

            if (b.IsValid() == false)
                return c;

            c.LatitudeDegrees = b.LatitudeDegrees;
            // Hundredths of a minute are divided by 100 and by 60, then added to minutes / 60:
            // minutes "30" with hundredths "00" give 0.5, stored as "50000" by the same string
            // steps as in GetC(A).
            double tmp = Convert.ToDouble(b.LatitudeHMinutes) / 60 / 100 + Convert.ToDouble(b.LatitudeMinutes) / 60;
            string DecimalPool = tmp.ToString().Replace("0" + DecimalSeparator, "") + "00000";
            c.LatitudeDecimalMinutes = DecimalPool.Substring(0, 5);
            c.LongitudeDegrees = b.LongitudeDegrees;
            tmp = Convert.ToDouble(b.LongitudeHMinutes) / 60 / 100 + Convert.ToDouble(b.LongitudeMinutes) / 60;
            DecimalPool = tmp.ToString().Replace("0" + DecimalSeparator, "") + "00000";
            c.LongitudeDecimalMinutes = DecimalPool.Substring(0, 5);

            return c;
        }

        #endregion
    }
}
