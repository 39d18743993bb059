/*
 * Encodes a string as Base64 of its UTF-16 little-endian bytes and decodes it back the same way,
 * so decoding expects text produced by EncodeTo64.
 */
using System;
using System.Windows.Forms;

namespace Energe_Demand_PC_Software
{
    class Class_Base64
    {

        public static string EncodeTo64(string toEncode)
        {

            // Each character becomes two bytes, so "A" encodes to QQA=.
            byte[] toEncodeAsBytes = System.Text.Encoding.Unicode.GetBytes(toEncode);

            string returnValue =
               System.Convert.ToBase64String(toEncodeAsBytes);

            return returnValue;

        }

        public static string DecodeFrom64(string encodedData)
        {
            // Input that is not valid Base64 makes FromBase64String throw FormatException to the
            // caller.
            byte[] encodedDataAsBytes = System.Convert.FromBase64String(encodedData);
            string returnValue = System.Text.Encoding.Unicode.GetString(encodedDataAsBytes);
            return returnValue;
        }
    }
}
