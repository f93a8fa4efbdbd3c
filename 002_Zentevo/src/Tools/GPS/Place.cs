/*
 * Holds an integer latitude, longitude and a name; IsEmpty needs both numbers to be zero and a
 * null name, not an empty one.
 */
namespace Zentevo.Tools.GPS
{
    public struct Place
    {
        public int latitude;
        public int longitude;
        public string name;

        public bool IsEmpty
        {
            get { return latitude == 0 && longitude == 0 && name == null; }
        }
    }
}
