/*
 * Thin wrappers around System.Uri: EscapeDataString percent-encodes reserved characters, and
 * UnescapeDataString reverses that encoding.
 */
namespace FenriNex
{
    public static class WebUtility
    {
        public static string EscapeString(string stringToEscape)
        {
            return System.Uri.EscapeDataString(stringToEscape);
        }
        public static string UnescapeString(string stringToUnescape)
        {
            return System.Uri.UnescapeDataString(stringToUnescape);
        }
    }
}
