/*
 * Wraps System.IO calls for files under a base path taken from Application.persistentDataPath when
 * the class is first used. Most methods take a folder and a file name and join them with "/".
 * Write methods create the folder first and replace any existing file, and reads return null when
 * the file is missing. Stream helpers copy whole contents into byte arrays or memory streams.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

namespace Framework.Utils
{
public static class FileHelper 
{
    public static string UnityRootPath = Application.persistentDataPath;
    

    public static bool CheckPath(string path)
    {
        // True for a folder as well as for a file of that name.
        return Directory.Exists(path) || File.Exists(path);
    }
    
    public static void CreateDirectory(string path)
    {
        if (!CheckPath(path))
        {
            Directory.CreateDirectory(path);
        }
    }

    public static void DeleteDirectory(string path)
    {
        if (Directory.Exists(path))
        {
            // This non-recursive overload throws an IOException when the folder still holds
            // entries.
            Directory.Delete(path);
        }
    }

    public static void DeleteFile(string path, string fileName)
    {
        var fullPath = path + "/" + fileName;
        if (CheckPath(fullPath))
        {
            File.Delete(fullPath);
        }
    }

    public static void WriteFile(string path, string fileName, byte[] content)
    {
        CreateDirectory(path);
        // FileMode.Create truncates an existing file, so the new content fully replaces the old
        // one.
        var fs = new FileStream(path + "/" + fileName, FileMode.Create, FileAccess.Write, FileShare.None, 4096, FileOptions.None);
        fs.Write(content, 0, content.Length);
        fs.Close();
    }
    
    public static async Task WriteFileAsync(string path, string fileName, byte[] content)
    {
        CreateDirectory(path);
        var fullPath = path + "/" + fileName;
        var fs = new FileStream(fullPath, FileMode.Create, FileAccess.Write, FileShare.None, 4096, FileOptions.Asynchronous);
        await fs.WriteAsync(content, 0, content.Length);
        fs.Close();
    }

    public static byte[] ReadFile(string path, string fileName)
    {
        var fullPath = path + "/" + fileName;
        if (CheckPath(fullPath))
        {
            // FileShare.None makes other opens of the file fail until it is closed here.
            var fs = new FileStream(fullPath, FileMode.Open, FileAccess.Read, FileShare.None, 4096, FileOptions.None);
            var content = new byte[fs.Length];
            fs.Read(content, 0, content.Length);
            fs.Close();
            return content;
        }

        return null;
    }

    public static byte[] StringToArrayByteUtf8(string value)
    {
        return Encoding.UTF8.GetBytes(value);
    }

    public static string ArrayByteUtf8ToString(byte[] bytes)
    {
        return Encoding.UTF8.GetString(bytes);
    }

    public static byte[] StreamToBytes(Stream stream)
    {
        var bytes = new byte[stream.Length];
        // Reads from the stream's current position and needs a seekable stream with a known
        // Length.
        stream.Read(bytes, 0, bytes.Length);
        // 设置当前流的位置为流的开始
        stream.Seek(0, SeekOrigin.Begin);
        return bytes;
    }
    public static Stream BytesToStream(byte[] bytes)
    {
        return new MemoryStream(bytes);
    }
    public static void StreamToFile(Stream stream, string fileName)
    {
        // 把 Stream 转换成 byte[]
        byte[] bytes = new byte[stream.Length];
        stream.Read(bytes, 0, bytes.Length);
        // 设置当前流的位置为流的开始
        stream.Seek(0, SeekOrigin.Begin);
        // 把 byte[] 写入文件
        FileStream fs = new FileStream(fileName, FileMode.Create);
        BinaryWriter bw = new BinaryWriter(fs);
        bw.Write(bytes);
        bw.Close();
        fs.Close();
    }
    public static Stream FileToStream(string fileName)
    {
        // 打开文件
        FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
        // 读取文件的 byte[]
        byte[] bytes = new byte[fileStream.Length];
        // The file is read fully and closed before returning, so the returned MemoryStream holds
        // no file handle.
        fileStream.Read(bytes, 0, bytes.Length);
        fileStream.Close();
        // 把 byte[] 转换成 Stream
        return new MemoryStream(bytes);
    }
}
}
