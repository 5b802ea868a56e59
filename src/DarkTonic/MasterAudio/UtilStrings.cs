/*
 * Static helpers that trim strings, mapping null to empty, and escape ampersands, apostrophes and
 * double quotes as entities.
 */
namespace DarkTonic.MasterAudio {
    public static class UtilStrings {
        public static string TrimSpace(string untrimmed) {
            if (string.IsNullOrEmpty(untrimmed)) {
                return string.Empty;
            }

            return untrimmed.Trim();
        }

        public static string ReplaceUnsafeChars(string source) {
            // Ampersands go first, so the entities added below are not escaped a second time.
            source = source.Replace("&", "&amp;");
            source = source.Replace("'", "&apos;");
            source = source.Replace("\"", "&quot;");
            return source;
        }
    }
}
