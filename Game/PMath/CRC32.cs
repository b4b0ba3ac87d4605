namespace PMath
{
    /// <summary>
    /// CRC32 (zlib polynomial) of a name's UTF-8 bytes; the seed is the starting register, so
    /// compute(s) equals compute(s, uint.MaxValue).
    /// </summary>
    public static class CRC32
    {
        private static readonly uint[] table_g = makeTable();

        private static uint[] makeTable()
        {
            var table = new uint[256];
            for (uint i = 0; i < 256; ++i)
            {
                uint c = i;
                for (int k = 0; k < 8; ++k)
                    c = (0 != (c & 1)) ? (0xEDB88320u ^ (c >> 1)) : (c >> 1);
                table[i] = c;
            }
            return table;
        }

        public static uint compute(string s)
        {
            return compute(s, uint.MaxValue);
        }

        public static uint compute(string s, uint seed)
        {
            uint crc = seed;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(s))
                crc = table_g[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return ~crc;
        }
    }
}
