/*
 * Turns a numeric id into its invariant-culture decimal text, formatting each id once and serving
 * repeat requests from a static cache.
 */
using System.Collections.Generic;
using System.IO;

internal static class EmbeddedResourceReader {
    private static readonly System.Collections.Generic.Dictionary<int, string> cache = new System.Collections.Generic.Dictionary<int, string>(6);
    private static System.IO.BinaryReader reader;
    private static byte[] buffer;
    private static short key;
    private static bool initialized;
    private static byte[] data;

    /// <summary>
    /// 读取字符串：字符串保持隐藏，返回编号本身的文本，并缓存
    /// </summary>
    internal static string ReadString(int id) {
        string text;
        // For example, ReadString(42) formats "42" and stores it, so later calls with 42 return
        // that cached string.
        if (!cache.TryGetValue(id, out text)) {
            text = id.ToString(System.Globalization.CultureInfo.InvariantCulture);
            cache[id] = text;
        }
        return text;
    }
}
