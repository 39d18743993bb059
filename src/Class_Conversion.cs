/*
 * Converts a float to its four bytes and back through the shared fields f and bytetemp, using the
 * machine's byte order, and converts between bytes and uppercase ASCII hex digits.
 */
using System;

namespace Energe_Demand_PC_Software
{
    class Class_Conversion
    {
        /// <summary>
        /// float to byte
        /// </summary>
        float f = 3.54f;
        byte[] bytetemp = new byte[4];
        public void FloatToByte()
        {
            bytetemp = BitConverter.GetBytes(f);
        }
        public void ByteToFloat()
        {
            f = BitConverter.ToSingle(bytetemp, 0);
        }
        //ascii to byte
        public byte AscToByte(byte highbyte, byte lowbyte)
        {
            // Expects '0'-'9' or 'A'-'F': 'A' (65) minus 55 gives 10 and '0' (48) minus 48 gives
            // 0, so '3' and 'F' combine to 0x3F.
            if (highbyte >= 'A')
                highbyte = (byte)(highbyte - 55);
            else
                highbyte = (byte)(highbyte - 48);

            if (lowbyte >= 'A')
                lowbyte = (byte)(lowbyte - 55);
            else
                lowbyte = (byte)(lowbyte - 48);
            highbyte <<= 4;
            highbyte |= lowbyte;
            return highbyte;
        }

        public byte Byte_hToAsc(byte chsbyte)
        {
            // Keeps the high nibble and maps 0-9 to '0'-'9' and 10-15 to 'A'-'F', so 0x3F gives
            // '3'.
            chsbyte >>= 4;
            if (chsbyte >= 10)
                chsbyte = (byte)(chsbyte + 55);
            else
                chsbyte = (byte)(chsbyte + 48);
            return chsbyte;
        }

        public byte Byte_lToAsc(byte chsbyte)
        {
            // Keeps the low nibble, so 0x3F gives 'F'.
            chsbyte &= 0xF;
            if (chsbyte >= 10)
                chsbyte = (byte)(chsbyte + 55);
            else
                chsbyte = (byte)(chsbyte + 48);
            return chsbyte;
        }
    }
}
