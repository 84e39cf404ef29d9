/*
 * Static helpers that share no state beyond the epoch and the platform table; each method stands
 * alone.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using System.Collections.Generic;

public class Utils {
    /// <summary>
    /// Unix epoch. UtcNow minus this gives milliseconds since 1970 for TimeMSDouble and TimeMS.
    /// </summary>
    private static System.DateTime epoch = new System.DateTime(1970, 1, 1, 0, 0, 0);

    public static Dictionary<RuntimePlatform, string> runtimeAbrv = new Dictionary<RuntimePlatform, string>() {
        {RuntimePlatform.OSXEditor, "osx"},
        {RuntimePlatform.OSXPlayer, "osx"},
        {RuntimePlatform.WindowsEditor, "win"},
        {RuntimePlatform.WindowsPlayer, "win"},
        {RuntimePlatform.Android, "and"},
        {RuntimePlatform.IPhonePlayer, "ios"},
    };

    /// <summary>
    /// Round-trips obj through BinaryFormatter in memory, so the whole object graph must be
    /// serializable or Serialize throws.
    /// </summary>
    public static object DeepCloneObject(object obj) {
        object result = null;
        using (var ms = new MemoryStream()) {
            var formatter = new BinaryFormatter();
            formatter.Serialize(ms, obj);
            ms.Position = 0;
            result = formatter.Deserialize(ms);
        }
        return result;
    }

    public static T GetRandomEnum<T>() {
        Array values = Enum.GetValues(typeof(T));
        // Random.Range with ints excludes the maximum, so any index from 0 to Length-1 can be
        // chosen.
        return (T)values.GetValue(UnityEngine.Random.Range(0, values.Length));
    }

    public static string CalculateMD5Hash(string input) {
        // step 1, calculate MD5 hash from input
        MD5 md5 = System.Security.Cryptography.MD5.Create();
        // ASCII encoding turns non-ASCII characters into '?', so inputs that differ only in such
        // characters share a hash.
        byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
        byte[] hash = md5.ComputeHash(inputBytes);

        // step 2, convert byte array to hex string
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < hash.Length; i++) {
            // Two uppercase hex digits per byte, giving 32 characters for MD5's 16 bytes.
            sb.Append(hash[i].ToString("X2"));
        }
        return sb.ToString();
    }

    public static double TimeMSDouble() {
        return (System.DateTime.UtcNow - epoch).TotalMilliseconds;
    }

    public static String TimeMS() {
        return TimeMSDouble().ToString();
    }

    public static double StringToDouble(string target) {
        // Null or empty reads as 0. Other text goes to double.Parse, which follows the current
        // culture and throws on malformed input.
        if(string.IsNullOrEmpty(target)) return 0;

        return double.Parse(target);
    }
    
    public static string DoubleToString(double target) {
        // Round-trip format, so StringToDouble under the same culture gives back the same value.
        return target.ToString("R");
    }

    public static float InchToCentimeter(float i) {
        return i * 2.54f;
    }

    public static float CentimeterToInch(float c) {
        return c / 2.54f;
    }

    public static float InchToRealPixel(float i) {
        // Screen.dpi is 0 when unknown, and then 96 dpi is assumed, so 2 inches gives 192 pixels.
        if (Screen.dpi > 0) {
            return i * Screen.dpi;
        } else {
            Debug.Log("DPI NOT FOUND ");
            return i * 96.0f;
        }
    }

    public static string LocalPath(string url) {
        return "file:///" + Uri.EscapeUriString(url.Replace('\\', '/'));
    }

    public static string GetCurrentPlatformSmallName() {
        // A platform missing from runtimeAbrv makes the indexer throw KeyNotFoundException.
        return runtimeAbrv[Application.platform];
    }

    public static bool ByteArrayToFile(string a_filePath, byte[] a_bytes) {
        try{
            // FileMode.Create replaces any existing file. Any exception is logged and reported as
            // false.
            using (var file = new FileStream(a_filePath, FileMode.Create, FileAccess.Write)) {
                file.Write(a_bytes, 0, a_bytes.Length);
                file.Flush();
            }
            return true;
        } catch (Exception ex){
            Debug.Log("Exception caught in process: " + ex.ToString());
        }

        return false;
    }
}
