/*
 * Reads and writes ov2 point files, which are a sequence of records that each start with a type
 * byte. Deleted, Simple and Extended records follow it with an Int32 length that counts the whole
 * record, type byte included, while Skipper records have a fixed size. The static _read_ helpers
 * each consume exactly one record after its type byte, so the scanning loops in GetFirstPlace,
 * Dump and DumpIntermediateFile stay aligned on record boundaries. Writing produces only Simple
 * records: one place in WriteSinglePlace, or one per line of the tab-separated text file that
 * DumpIntermediateFile produces, in FromIntermediateFile.
 */
using System;
using System.IO;
using System.Text;
using Zentevo.Tools.GPS;

namespace Zentevo.Tools.TTN
{
	public class Poi
	{
        #region intern

        /// <summary>
        /// Receives one formatted line per record from Dump.
        /// </summary>
        public delegate void DumpMethod(string line);

        string _ov2FileName;

        /// <summary>
        /// Values of the type byte that opens each record.
        /// </summary>
        protected enum RecordType
        {
            Deleted = 0x00,
            Skipper = 0x01,
            Simple = 0x02,
            Extended = 0x03
        }

        /// <summary>
        /// Checks if the file exists and starts with a known record type
        /// </summary>
        /// <param name="ov2FileName">Filename</param>
        /// <returns>True if the record type is known</returns>
        public static bool Validate(string ov2FileName)
        {
            if (File.Exists(ov2FileName) == false)
                return false;

            FileStream stream = new FileStream(ov2FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

            RecordType type = (RecordType)((byte)stream.ReadByte());
            stream.Close();
            
            switch(type)
            {
                case RecordType.Deleted:
                    return true;
                case RecordType.Skipper:
                    return true;
                case RecordType.Simple:
                    return true;
                default:
                    return (type == RecordType.Extended);
            }            
        }

        /// <summary>
        /// Throws on a negative count, which a length field smaller than its record's fixed part
        /// produces, and shortens a count that runs past the end: 20 requested with 8 left reads 8.
        /// </summary>
        static byte[] _read_Bytes(BinaryReader reader, int count)
        {
            if (count < 0)
                throw new Exception(string.Format("Invalid record length {0}", count));
            long remaining = reader.BaseStream.Length - reader.BaseStream.Position;
            if (count > remaining)
                count = (int)remaining;
            return reader.ReadBytes(count);
        }

        static void _read_RecordType_Deleted(BinaryReader reader)
        {
            // The length includes the type byte and this Int32, hence the 5 subtracted: a length
            // of 20 skips 15 bytes.
            int length = reader.ReadInt32();
            _read_Bytes(reader, length - 5);
        }

        /// <summary>
        /// The leading Int32 is read and ignored, then two longitude/latitude pairs follow, 21
        /// bytes in all with the type byte; both places get an empty name.
        /// </summary>
        static Place[] _read_RecordType_Skipper(BinaryReader reader)
        {
            Place[] places = new Place[2];
            reader.ReadInt32();
            places[0].longitude = reader.ReadInt32();
            places[0].latitude = reader.ReadInt32();
            places[0].name = String.Empty;
            places[1].longitude = reader.ReadInt32();
            places[1].latitude = reader.ReadInt32();
            places[1].name = String.Empty;
            return places;
        }

        static Place _read_RecordType_Simple(BinaryReader reader)
        {
            Place place = new Place();
            int length = reader.ReadInt32();
            place.longitude = reader.ReadInt32();
            place.latitude = reader.ReadInt32();
            // The fixed part is the type byte, the length, the longitude and the latitude, 13
            // bytes in all; the rest, trailing NUL included, is text, so a length of 26 leaves 13
            // bytes.
            int textlength = length - 1 - 4 - 4 - 4;
            byte[] data = _read_Bytes(reader, textlength);
            // The text is decoded as _write_RecordType_Simple encodes it, and its NUL bytes dropped.
            place.name = Encoding.Default.GetString(data).Replace("\0", string.Empty);
            return place;
        }

        static Place _read_RecordType_Extended(BinaryReader reader)
        {
            Place place = new Place();
            int length = reader.ReadInt32();
            place.longitude = reader.ReadInt32();
            place.latitude = reader.ReadInt32();

            byte b;

            // read name text
            StringBuilder sb1 = new StringBuilder();
            // Name and id are NUL-terminated, and each byte becomes one char directly, without
            // Encoding.Default; ReadByte throws at end of stream if a terminator is missing.
            while((b = reader.ReadByte()) != 0x00)
                sb1.Append((char)b);
            string name = sb1.ToString();

            // read id text
            StringBuilder sb2 = new StringBuilder();
            while((b = reader.ReadByte()) != 0x00)
                sb2.Append((char)b);
            string id = sb2.ToString();

            // Whatever the length covers beyond the 13-byte fixed part and both terminated strings
            // is skipped: length 30 with name "Cafe" and id "7" gives 30 − 5 − 2 − 13 = 10 bytes.
            int skip = length - (name.Length + 1) - (id.Length + 1) - 13;
            _read_Bytes(reader, skip);

            // Name and id are merged into one string, so callers see both in Place.name.
            place.name = string.Format("NAME={0};ID={1}", name, id);

            return place;
        }

        #endregion

        #region public

        public Poi(string ov2FileName)
        {
            _ov2FileName = ov2FileName;
        }

        /// <summary>
        /// Returns the first place if the first record is a simple one,
        /// an empty place otherwise.
        /// </summary>
        public Place GetSinglePlace()
        {
            // FileShare.ReadWrite lets the file stay open elsewhere while it is read.
            FileStream stream = new FileStream(_ov2FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            BinaryReader reader = new BinaryReader(stream);

            Place place;

            try
            {
                // An empty file throws here, since BinaryReader.ReadByte raises
                // EndOfStreamException; any first record other than Simple gives a Place whose
                // IsEmpty is true.
                RecordType type = (RecordType)reader.ReadByte();
                if (type == RecordType.Simple)
                    place = _read_RecordType_Simple(reader);
                else
                    place = new Place();
            }
            finally
            {
                reader.Close();
                stream.Close();
            }

            return place;
        }

        /// <summary>
        /// Returns the first simple place, or an empty place
        /// if there is none.
        /// </summary>
        public Place GetFirstPlace()
        {
            FileStream stream = new FileStream(_ov2FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            BinaryReader reader = new BinaryReader(stream);

            // Stays IsEmpty until a Simple record is read; Deleted, Skipper and Extended records
            // are consumed and discarded.
            Place place = new Place();

            try
            {
                while(reader.BaseStream.Position < reader.BaseStream.Length)
                {
                    RecordType type = (RecordType) reader.ReadByte();
                    switch(type)
                    {
                        case RecordType.Deleted:
                            _read_RecordType_Deleted(reader);
                            break;

                        case RecordType.Skipper:
                            _read_RecordType_Skipper(reader);
                            break;

                        case RecordType.Simple:
                            place = _read_RecordType_Simple(reader);
                            break;

                        case RecordType.Extended:
                            _read_RecordType_Extended(reader);
                            break;

                        default:
                            // An unknown type byte throws, because without its layout the start of
                            // the next record cannot be found.
                            throw new Exception(string.Format("Unknown record type {0}", type));
                    }
                    // _read_RecordType_Simple always assigns a non-null name, so the first Simple
                    // record ends the scan, even one at 0,0.
                    if (place.IsEmpty == false) break;
                }
            }
            finally
            {
                reader.Close();
                stream.Close();
            }

            return place;
        }

        static void _write_RecordType_Simple(BinaryWriter writer, Place poi)
        {
            byte[] text = Encoding.Default.GetBytes(poi.name);
            writer.Write((byte)RecordType.Simple);
            // The length is the text plus its NUL, the type byte and three Int32s: a 5-byte name
            // gives 5 + 1 + 1 + 12 = 19, which reads back as 19 − 13 = 6 text bytes including the
            // NUL.
            writer.Write(text.Length + 1 + 1 + 4 + 4 + 4);
            // Longitude is written before latitude, the order every reader above expects.
            writer.Write(poi.longitude);
            writer.Write(poi.latitude);
            writer.Write(text);
            writer.Write((byte)0x00);
        }

        public void WriteSinglePlace(Place poi)
        {
            // FileMode.Create truncates an existing file, so the result holds just this one
            // record; FileShare.None keeps other openers out while writing.
            FileStream stream = new FileStream(_ov2FileName, FileMode.Create, FileAccess.Write, FileShare.None);
            BinaryWriter writer = new BinaryWriter(stream);

            _write_RecordType_Simple(writer, poi);

            writer.Close();
            stream.Close();
        }

        public void Dump(DumpMethod dumpMethod)
        {
            FileStream stream = new FileStream(_ov2FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            BinaryReader reader = new BinaryReader(stream);
            Place place;
            
            try
            {
                while(reader.BaseStream.Position < reader.BaseStream.Length)
                {
                    RecordType type = (RecordType) reader.ReadByte();
                    switch(type)
                    {
                        case RecordType.Deleted:
                            _read_RecordType_Deleted(reader);
                            dumpMethod("DELETED");
                            break;

                        case RecordType.Skipper:
                            Place[] places = _read_RecordType_Skipper(reader);
                            // Skipper output lists latitude before longitude for each pair, the
                            // reverse of their order in the file.
                            dumpMethod(string.Format("SKIPPER; {0}; {1}; {2}; {3}", places[0].latitude, places[0].longitude, places[1].latitude, places[1].longitude));
                            break;

                        case RecordType.Simple:
                            place = _read_RecordType_Simple(reader);
                            // Simple and Extended lines share the form type; latitude; longitude;
                            // name, with Extended names in the NAME=...;ID=... form.
                            dumpMethod(string.Format("SIMPLE; {0}; {1}; {2}", place.latitude, place.longitude, place.name));
                            break;

                        case RecordType.Extended:
                            place = _read_RecordType_Extended(reader);
                            dumpMethod(string.Format("EXTENDED; {0}; {1}; {2}", place.latitude, place.longitude, place.name));
                            break;

                        default:
                            throw new Exception(string.Format("Unknown record type {0}", type));
                    }
                }
            }
            finally
            {
                reader.Close();
                stream.Close();
            }
        }

        public static void DumpIntermediateFile(string srcFileName, string intFileName)
        {
            FileStream stream = new FileStream(srcFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            BinaryReader reader = new BinaryReader(stream);
            Place place;
            // The false argument overwrites an existing intermediate file.
            StreamWriter output = new StreamWriter(intFileName, false, Encoding.Default);
            // The header starts with '#', so Intermediate.ReadPlace skips it when the file is read
            // back.
            output.WriteLine("# Intermediate poi file created by " + typeof(Poi).ToString() + " - www.vendor.example");
            
            try
            {
                while(reader.BaseStream.Position < reader.BaseStream.Length)
                {
                    RecordType type = (RecordType) reader.ReadByte();
                    switch(type)
                    {
                        case RecordType.Deleted:
                            // Deleted and Skipper records leave no line in the output.
                            _read_RecordType_Deleted(reader);
                            break;

                        case RecordType.Skipper:
                            _read_RecordType_Skipper(reader);
                            break;

                        case RecordType.Simple:
                            place = _read_RecordType_Simple(reader);
                            // Name, latitude and longitude separated by tabs match the three-field
                            // form that Intermediate.ReadPlace parses.
                            output.WriteLine(place.name + "\t" + place.latitude.ToString() + "\t" + place.longitude.ToString());
                            break;

                        case RecordType.Extended:
                            place = _read_RecordType_Extended(reader);
                            // Extended records come out with their merged NAME=...;ID=... string
                            // as the name, so reading back produces a Simple record carrying that
                            // text.
                            output.WriteLine(place.name + "\t" + place.latitude.ToString() + "\t" + place.longitude.ToString());
                            break;

                        default:
                            throw new Exception(string.Format("Unknown record type {0}", type));
                    }
                }
                output.Flush();
            }
            finally
            {
                output.Close();
                reader.Close();
                stream.Close();
            }
        }

        public static void FromIntermediateFile(string intFileName, string dstFileName)
        {
            // The intermediate reader is opened first and closed in the outer finally, even when
            // creating the destination fails.
            Intermediate intermediate = new Intermediate(intFileName);
            try
            {
                // FileMode.CreateNew throws if dstFileName already exists, so an existing file is
                // never overwritten here.
                FileStream stream = new FileStream(dstFileName, FileMode.CreateNew, FileAccess.Write, FileShare.Read);
                BinaryWriter writer = new BinaryWriter(stream);

                try
                {
                    // Each place becomes one Simple record in file order; a two-field line gives
                    // an empty name and so a 14-byte record.
                    while(intermediate.ReadPlace())
                        _write_RecordType_Simple(writer, intermediate.Place);
                }
                finally
                {
                    writer.Close();
                    stream.Close();
                }
            }
            finally
            {
                intermediate.Close();
            }
        }

        #endregion
    }
}
