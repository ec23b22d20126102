/*
 * Static helpers: a fixed video file name given as both path and URL with an existence check,
 * Android disk space readings for the app's persistent data folder, and a pass-through to a native
 * alert dialog. Both disk space getters overwrite the shared static path field before they query.
 */
using UnityEngine.SceneManagement;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;
using NativeAlert;

public class AppUtil
{
    public static bool videoExists
    {

        get {
            return File.Exists(videoPath);
        }

    }

    public static string videoPath {

        get {
            return "Doritos360Trailer_v3-gearvr_TB.mp4";
        }

    }

    public static string videoURL
    {

        get {
            return "Doritos360Trailer_v3-gearvr_TB.mp4";
        }

    }

    private static int availableMB;
    private static int freeMB;
    private static int totalMB;
    private static string path;

    //get available space
    public static int freeDiskSpace
    {

        get {
            int freeMB = 0;
            path = Application.persistentDataPath;
            // StatFs is built on persistentDataPath, so the figure is the space on the volume that
            // holds the app's data.
            AndroidJavaObject metrics = new AndroidJavaObject("android.os.StatFs", path);

            long blockSize = metrics.Call<int>("getBlockSize");
            long availableBlocks = metrics.Call<int>("getAvailableBlocks");
            // The block size and block count are widened to long before they are multiplied, then
            // divided twice by 1024 to get MB. For example, 4096-byte blocks times 262144 blocks
            // is 1073741824 bytes, which is 1024 MB.
            long diskAvailable = blockSize * availableBlocks / 1024 / 1024;
            // Only the low 32 bits are kept before the cast to int.
            freeMB = (int)(diskAvailable & 0xFFFFFFFFL);

            return freeMB;
        }

    }

    //Get total available diskspace
    public static int totalDiskSpace
    {
        get {
            int totalMB = 0;
            path = Application.persistentDataPath;
            totalMB = i_disk.info(path, 2); //returns total space size

            return totalMB;
        }
    }
 
    public static void ShowAlert(string title, string message, string confirm, string cancel = null) {

        AndroidNativeAlert.ShowAlert(title, message, confirm, cancel);

    }

}
