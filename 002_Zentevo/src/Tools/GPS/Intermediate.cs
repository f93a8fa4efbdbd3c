/*
 * Reads a tab-separated text file one place at a time, turning each data line into a Place. Call
 * ReadPlace until it returns false, read Place after each true result, then call Close to release
 * the reader.
 */
using System;
using System.IO;
using System.Text;

namespace Zentevo.Tools.GPS
{
    internal class Intermediate
    {
        #region intern

        StreamReader reader;

        #endregion

        #region public

        public Intermediate(string intFileName)
        {
            reader = new StreamReader(intFileName, Encoding.Default);
        }

        Place _place;
        public Place Place
        {
            get { return _place; }
        }

        /// <summary>
        /// Skips blank lines and lines starting with '#'. A three-field line holds name, latitude
        /// and longitude, and a two-field line gets an empty name, e.g. "Home\t481234\t112345" or
        /// "481234\t112345". Any other field count throws, as Convert.ToInt32 does for a
        /// non-numeric field.
        /// </summary>
        public bool ReadPlace()
        {
            for(; ;)
            {
                string line = reader.ReadLine();
                if (line == null)
                    return false;

                line = line.Trim();
                if (line == string.Empty || line == "\n" || line == "\r\n")
                    continue;
                if (line[0] == '#')
                    continue;

                string[] values = line.Split('\t');
                if (values.Length == 3)
                {
                    _place = new Place();
                    _place.name = values[0];
                    _place.latitude = Convert.ToInt32(values[1]);
                    _place.longitude = Convert.ToInt32(values[2]);
                }
                else if (values.Length == 2)
                {
                    _place = new Place();
                    _place.name = string.Empty;
                    _place.latitude = Convert.ToInt32(values[0]);
                    _place.longitude = Convert.ToInt32(values[1]);
                }
                else
                    throw new Exception("Invalid intermediate file");

                return true;
            }
        }

        public void Close()
        {
            reader.Close();
        }

        #endregion
    }
}
