// Stand-in for the Unity engine (UnityEngine): the device around the game (application, screen, system info, saved preferences, JSON, Android's StatFs), read from settings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    /// <summary>Settings: GAME_DATA_PATH (the data folder, default ./data) and GAME_REACHABILITY (a NetworkReachability name).</summary>
    public static class Application
    {
        public static int targetFrameRate = -1;

        public static string persistentDataPath
        {
            get
            {
                string path = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? "data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static NetworkReachability internetReachability =>
            Enum.TryParse(Environment.GetEnvironmentVariable("GAME_REACHABILITY"), out NetworkReachability r)
                ? r : NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    public static class Screen
    {
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
    }

    /// <summary>Setting: GAME_DEVICE_MODEL (default "PC").</summary>
    public static class SystemInfo
    {
        public static string deviceModel => Environment.GetEnvironmentVariable("GAME_DEVICE_MODEL") ?? "PC";
    }

    /// <summary>Kept in playerprefs.json under Application.persistentDataPath, written at each change.</summary>
    public static class PlayerPrefs
    {
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Dictionary<string, int> Load() => File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath))
            : new Dictionary<string, int>();

        /// <summary>
        /// Only integers are kept; Unity's PlayerPrefs also holds floats and strings and offers
        /// HasKey, DeleteKey and Save.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => Load().TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value)
        {
            var all = Load();
            all[key] = value;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(all));
        }
    }

    /// <summary>Public fields of plain classes to and from JSON.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// System.Text.Json also writes public properties, which Unity's JsonUtility leaves out,
        /// and private fields marked SerializeField are not written here.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    /// <summary>Answers only android.os.StatFs(path): getBlockSize, getAvailableBlocks, getBlockCount of the path's file system.</summary>
    public class AndroidJavaObject
    {
        /// <summary>
        /// The block size is fixed at 4096 here; on Android, StatFs reports the file system's own
        /// block size.
        /// </summary>
        const int BlockSize = 4096;
        readonly DriveInfo drive;

        public AndroidJavaObject(string className, params object[] args)
        {
            if (className != "android.os.StatFs") throw new NotSupportedException(className);
            drive = new DriveInfo((string)args[0]);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            long value = methodName switch
            {
                "getBlockSize" => BlockSize,
                "getAvailableBlocks" => drive.AvailableFreeSpace / BlockSize,
                "getBlockCount" => drive.TotalSize / BlockSize,
                _ => throw new NotSupportedException(methodName)
            };
            return (T)Convert.ChangeType(value, typeof(T));
        }
    }
}
