namespace Intuit.Spc.Foundations.PortabilitySpecific
{
    /// <summary>
    /// Conversions between the signed bytes of the portable API and .NET's unsigned bytes. Each
    /// byte keeps its bits, so 0xFF and -1 convert into each other.
    /// </summary>
    public static class Utilities
    {
        public static byte[] ConvertSByteArray(sbyte[] buffer)
        {
            byte[] result = new byte[buffer.Length];
            System.Buffer.BlockCopy(buffer, 0, result, 0, buffer.Length);
            return result;
        }

        public static sbyte[] ConvertByteArray(byte[] buffer)
        {
            sbyte[] result = new sbyte[buffer.Length];
            System.Buffer.BlockCopy(buffer, 0, result, 0, buffer.Length);
            return result;
        }
    }
}
