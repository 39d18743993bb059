/*
 * Checks Class_Base64 and Class_Conversion on small fixed inputs.
 */
using Energe_Demand_PC_Software;
using Xunit;

namespace Tests
{
    public class HelperTests
    {
        [Fact]
        public void Base64IsOfUtf16AndDecodesBack()
        {
            Assert.Equal("QQA=", Class_Base64.EncodeTo64("A"));
            Assert.Equal("Aé9", Class_Base64.DecodeFrom64(Class_Base64.EncodeTo64("Aé9")));
        }

        [Fact]
        public void HexDigitPairsToByteAndBack()
        {
            var conversion = new Class_Conversion();
            // The ASCII hex digits 3 and F make the byte 0x3F, and its high and low halves turn
            // back into the same digits.
            Assert.Equal(0x3F, conversion.AscToByte((byte)'3', (byte)'F'));
            Assert.Equal((byte)'3', conversion.Byte_hToAsc(0x3F));
            Assert.Equal((byte)'F', conversion.Byte_lToAsc(0x3F));
        }
    }
}
