/*
 * Supplies display strings for the three coordinate layouts. There are templates made of the
 * placeholder character for an entry not yet filled in, and formatters that fill the same pattern
 * from an A, B or C object's fields. Latitude templates reserve two degree digits and longitude
 * templates three. Type.None, or any other value, gets an empty template.
 */
using System;

namespace Zentevo.Tools.GPS
{
    public class GPSCoordinates
    {     
        #region general

        /// <summary>
        /// Returns '-', the character each template uses for a digit position.
        /// </summary>
        public static char Placeholder
        {
            get { return '-'; }
        }

        #endregion

        #region public

        public enum Type
        {
            None = -1,
            A = 0,
            B = 1,
            C = 2
        }

        /// <summary>
        /// Each template has the punctuation of the matching GetLatitudeValue overload, with one
        /// placeholder per digit.
        /// </summary>
        public static string GetLatitudeTemplate(Type type)
        {
            switch (type)
            {
                case Type.A:
                    return "--° --\' --\"";
                case Type.B:
                    return "--° --, --\'";
                case Type.C:
                    return "--, -----°";
                default:
                    return string.Empty;
            }
        }

        public static string GetLongitudeTemplate(Type type)
        {
            switch (type)
            {
                case Type.A:
                    return "---° --\' --\"";
                case Type.B:
                    return "---° --, --\'";
                case Type.C:
                    return "---, -----°";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Fields are inserted as stored, without padding, so the result only lines up with the
        /// template when the strings already have the template's widths.
        /// </summary>
        public static string GetLatitudeValue(A a)
        {
            return string.Format("{0}° {1}\' {2}\"", a.LatitudeDegrees, a.LatitudeMinutes, a.LatitudeSeconds);
        }

        public static string GetLongitudeValue(A a)
        {
            return string.Format("{0}° {1}\' {2}\"", a.LongitudeDegrees, a.LongitudeMinutes, a.LongitudeSeconds);
        }

        public static string GetLatitudeValue(B b)
        {
            return string.Format("{0}° {1}, {2}\'", b.LatitudeDegrees, b.LatitudeMinutes, b.LatitudeHMinutes);
        }

        public static string GetLongitudeValue(B b)
        {
            return string.Format("{0}° {1}, {2}\'", b.LongitudeDegrees, b.LongitudeMinutes, b.LongitudeHMinutes);
        }

        public static string GetLatitudeValue(C c)
        {
            return string.Format("{0}, {1}°", c.LatitudeDegrees, c.LatitudeDecimalMinutes);
        }

        public static string GetLongitudeValue(C c)
        {
            return string.Format("{0}, {1}°", c.LongitudeDegrees, c.LongitudeDecimalMinutes);
        }

        #endregion
    }
}
