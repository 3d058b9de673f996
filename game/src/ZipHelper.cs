/*
 * Packs a directory tree into a zip file and unpacks a zip file into a directory using SharpZipLib
 * streams. Packing walks every file recursively and names each entry by its path relative to the
 * source directory. Unpacking reads the entries in order, skips directories and any entry that
 * would resolve outside the target, creates parent folders, and copies each entry in 400 KB
 * chunks.
 */
using System;
using System.IO;
using System.Xml.Serialization;

using ICSharpCode.SharpZipLib.Zip;

public class ZipHelper
{
	public ZipHelper()
	{
    }

    public void CompressFile(string sourceDirectoryPath, string targetFilePath)
    {
        DirectoryInfo sourceDirectory = new DirectoryInfo(sourceDirectoryPath);

        // FileMode.Create overwrites an existing target file.
        FileStream fileStreamWrite = new FileStream(targetFilePath, FileMode.Create);
        ZipOutputStream zipStream = new ZipOutputStream(fileStreamWrite);
        zipStream.SetComment(sourceDirectoryPath);
        // Level 9 is the strongest Deflate setting, which trades speed for size.
        zipStream.SetLevel(9); // 0 - store only to 9 - means best compression

        byte[] buffer = new byte[1024 * 400];
        foreach (FileInfo fileInfo in sourceDirectory.GetFiles("*.*", SearchOption.AllDirectories))
        {
            // Drops the source path and one separator; trimming first means "C:\data\" and
            // "C:\data" both turn "C:\data\sub\a.txt" into "sub\a.txt". Names keep the platform
            // separator.
            string fileRelativePath = fileInfo.FullName.Substring(sourceDirectory.FullName.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar).Length + 1);
            zipStream.PutNextEntry(new ZipEntry(fileRelativePath));

            using (FileStream fileStreamRead = fileInfo.OpenRead())
            {
                while (true)
                {
                    // Read returns 0 only at end of file; a short read writes just sizeRead bytes.
                    int sizeRead = fileStreamRead.Read(buffer, 0, buffer.Length);
                    if (sizeRead == 0)
                    {
                        break;
                    }
                    else
                    {
                        zipStream.Write(buffer, 0, sizeRead);
                    }
                }
            }
            zipStream.CloseEntry();
        }

        // Finish writes the zip central directory, and Close then releases the file stream.
        zipStream.Finish();
        zipStream.Close();
    }

    public void DecompressFile(string sourceFilePath, string targetDirectoryPath)
    {
        DirectoryInfo targetDirectory = new DirectoryInfo(targetDirectoryPath);
        if (!targetDirectory.Exists)
        {
            // Create also makes any missing parent directories.
            targetDirectory.Create();
        }

        FileStream fileStreamRead = new FileStream(sourceFilePath, FileMode.Open);
        ZipInputStream zipStream = new ZipInputStream(fileStreamRead);
        byte[] buffer = new byte[1024 * 400];
        while (true)
        {
            ZipEntry entry = zipStream.GetNextEntry();
            if (entry == null)
            {
                break;
            }

            // Folders are created from file entry paths below instead of from directory entries.
            if (entry.IsDirectory)
            {
                continue;
            }

            // An entry whose resolved path leaves the target, e.g. "../x.txt", is skipped rather
            // than written.
            if (!IsInsideDirectory(targetDirectory.FullName, Path.Combine(targetDirectory.FullName, entry.Name)))
            {
                continue;
            }

            // Both separator styles are checked because an entry name may use either. A separator
            // at index 0 makes no folder, and CreateSubdirectory also creates intermediate
            // folders.
            if (entry.Name.LastIndexOf("\\") > 0)
            {
                string parentFolder = entry.Name.Substring(0, entry.Name.LastIndexOf("\\"));
                if (!Directory.Exists(Path.Combine(targetDirectory.FullName, parentFolder)))
                {
                    targetDirectory.CreateSubdirectory(parentFolder);
                }
            }

            if (entry.Name.LastIndexOf("/") > 0)
            {
                string parentFolder = entry.Name.Substring(0, entry.Name.LastIndexOf("/"));
                if (!Directory.Exists(Path.Combine(targetDirectory.FullName, parentFolder)))
                {
                    targetDirectory.CreateSubdirectory(parentFolder);
                }
            }

            FileInfo fileInfo = new FileInfo(Path.Combine(targetDirectory.FullName, entry.Name));
            // fileInfo.Create overwrites an existing file with the same name.
            using (FileStream fileStreamWrite = fileInfo.Create())
            {
                while (true)
                {
                    // Reads only the current entry's data and returns 0 at its end.
                    int sizeRead = zipStream.Read(buffer, 0, buffer.Length);
                    if (sizeRead == 0)
                    {
                        break;
                    }
                    else
                    {
                        fileStreamWrite.Write(buffer, 0, sizeRead);
                    }
                }
            }
        }
        zipStream.Close();
    }

    private static bool IsInsideDirectory(string directoryFullName, string path)
    {
        // The appended separator stops a sibling such as "C:\out2" from matching the base
        // "C:\out". GetFullPath resolves ".." segments before the case-sensitive ordinal
        // comparison.
        string basePath = directoryFullName.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        return Path.GetFullPath(path).StartsWith(basePath, StringComparison.Ordinal);
    }
}
