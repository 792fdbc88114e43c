using System.Collections.Generic;
using System.IO;

internal static class EmbeddedResourceReader {
    /// <summary>
    /// Six is only the starting capacity; the dictionary grows if more keys are added.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<int, string> cache = new System.Collections.Generic.Dictionary<int, string>(6);
    private static System.IO.BinaryReader reader;
    private static byte[] buffer;
    private static short key;
    private static bool initialized;
    private static byte[] data;
}
