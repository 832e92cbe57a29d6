/*
 * Packs a byte array into a single-entry in-memory zip archive and extracts one entry back, using
 * SharpZipLib. Both methods log sizes as warnings and, on any exception, log it and return the
 * input array unchanged, so on failure the caller gets back the same bytes it passed in.
 */
using UnityEngine;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

internal class FillZipTool
{
    public static byte[] ZipBytes(byte[] bytes, string entryName)
    {
        try
        {
            // bytes.Length on a null array throws inside the try, so null input is logged and
            // returned as null.
            UnityEngine.Debug.LogWarning("bytes pre " + bytes.Length);
            using (MemoryStream ms = new MemoryStream())
            {
                // 创建压缩文件流
                using (ZipOutputStream zipOutputStream = new ZipOutputStream(ms))
                {
                    // 创建压缩文件
                    ZipEntry zipEntry = new ZipEntry(entryName);
                    // 放减压文件到压缩文件流里
                    zipOutputStream.PutNextEntry(zipEntry);
                    // 设置压缩级别
                    zipOutputStream.SetLevel(9);
                    // 写入文件流
                    zipOutputStream.Write(bytes, 0, bytes.Length);
                    // The zip stream is finished before ms is read, so the central directory is
                    // written and the returned bytes hold the complete archive.
                    zipOutputStream.CloseEntry();
                    zipOutputStream.Finish();

                    UnityEngine.Debug.LogWarning("bytes zip " + ms.Length);
                    // ToArray copies the stream's whole contents regardless of its current
                    // position.
                    byte[] bzipped = ms.ToArray();
                    return bzipped;
                }
            }
        }
        catch (System.Exception ex)
        {
            UnityEngine.Debug.LogWarning("Zip failed!!!" + ex);
        }
        // Reached only after a caught exception; the input is handed back uncompressed.
        return bytes;
    }

    /// <summary>
    /// With the default empty entryName the first entry with a nonzero compressed size is returned;
    /// otherwise only an entry whose name matches exactly.
    /// </summary>
    public static byte[] UnZipBytes(byte[] bytes,string entryName="")
    {
        
        try
        {
            using (MemoryStream ms = new MemoryStream(bytes))
            {
                using (ZipInputStream zipInputStream = new ZipInputStream(ms))
                {
                    UnityEngine.Debug.LogWarning("bytes zip " + bytes.Length);
                    ZipEntry zipEntry;
                    while ((zipEntry = zipInputStream.GetNextEntry()) != null)
                    {
                        UnityEngine.Debug.LogWarning("zipEntry " + zipEntry.Name + " CompressedSize " + zipEntry.CompressedSize);
                        // For example, with entryName "data.bin" and entries "a.txt" then
                        // "data.bin", the first is skipped and the second is extracted.
                        if (entryName != string.Empty && zipEntry.Name != entryName)
                            continue;
                        // An entry with compressed size 0 is skipped and the search goes on.
                        if (zipEntry.CompressedSize == 0)
                            continue;

                        using (MemoryStream os = new MemoryStream())
                        {
                            byte[] buffer = new byte[256];
                            int n;
                            // Read yields only the current entry's decompressed bytes, up to 256
                            // per call, and returns 0 at its end, so os ends up holding exactly
                            // that entry.
                            while ((n = zipInputStream.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                os.Write(buffer, 0, n);
                            }
                            UnityEngine.Debug.LogWarning("bytes unzip " + os.Length);
                            byte[] output = os.ToArray();
                            return output;
                        }
                    }
                }
            }
        }
        catch (System.Exception ex)
        {
            UnityEngine.Debug.LogWarning("UnZip failed!!!" + ex);
        }
        // Reached on an exception or when no entry qualifies, such as an empty archive or a name
        // that never matches; either way the input comes back as is.
        return bytes;
    }

}
