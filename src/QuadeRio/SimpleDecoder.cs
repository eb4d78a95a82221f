/*
 * The program's encoded strings. Nothing is decoded here: every call gives back an empty string.
 */
namespace QuadeRio
{
    public static class SimpleDecoder
    {
        public static string DecodeString(string encoded)
        {
            return string.Empty;
        }
    }
}
