// Stand-in for the disk info plug-in (i_disk): sizes of the file system that holds a path.
using System.IO;

public static class i_disk
{
    // Mode 2, the only one the game uses: the total size in MB.
    public static int info(string path, int mode)
    {
        if (mode != 2) throw new System.NotSupportedException("i_disk.info: only mode 2 (total MB) is stood in for");
        string dir = Path.GetFullPath(path);
        while (!Directory.Exists(dir)) dir = Path.GetDirectoryName(dir);
        return (int)(new DriveInfo(dir).TotalSize / (1024 * 1024));
    }
}
