using System.IO;

namespace DORVODOR.CoreLib
{
    /// <summary>
    /// Tells the bitness of an executable file, as Win32's GetBinaryType does, from the file's PE header.
    /// </summary>
    public static class BitnessHelpers
    {
        /// <summary>
        /// The values of GetBinaryType, and Unknown for a file that is neither a 32-bit nor a 64-bit PE image.
        /// </summary>
        public enum BinaryType
        {
            Unknown = -1,
            SCS_32BIT_BINARY = 0,
            SCS_64BIT_BINARY = 6,
        }

        private const ushort MZ_SIGNATURE = 0x5A4D;
        private const uint PE_SIGNATURE = 0x00004550;
        private const int PE_OFFSET_POSITION = 0x3C;
        private const int COFF_HEADER_SIZE = 20;
        private const ushort PE32_MAGIC = 0x10b;
        private const ushort PE32PLUS_MAGIC = 0x20b;

        /// <summary>
        /// Reads the optional header's magic of a PE image: 0x10b is a 32-bit image, 0x20b a 64-bit one.
        /// </summary>
        /// <param name="filename">Executable file to read.</param>
        public static BinaryType GetBitnessOfExecutableFile(string filename)
        {
            using (var reader = new BinaryReader(File.OpenRead(filename)))
            {
                try
                {
                    if (reader.ReadUInt16() != MZ_SIGNATURE)
                    {
                        return BinaryType.Unknown;
                    }
                    reader.BaseStream.Position = PE_OFFSET_POSITION;
                    reader.BaseStream.Position = reader.ReadInt32();
                    if (reader.ReadUInt32() != PE_SIGNATURE)
                    {
                        return BinaryType.Unknown;
                    }
                    reader.BaseStream.Position += COFF_HEADER_SIZE;
                    switch (reader.ReadUInt16())
                    {
                        case PE32_MAGIC:
                            return BinaryType.SCS_32BIT_BINARY;
                        case PE32PLUS_MAGIC:
                            return BinaryType.SCS_64BIT_BINARY;
                        default:
                            return BinaryType.Unknown;
                    }
                }
                catch (EndOfStreamException)
                {
                    return BinaryType.Unknown;
                }
            }
        }
    }
}
