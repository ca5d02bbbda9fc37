using System;
using System.Collections.Specialized;
using System.IO;

namespace ElteLix.Library
{
	/// <summary>
	/// FileOperations provides static methods that typcially implement blgos of file access code.
	/// </summary>
  public sealed class FileOperations
  {
    private FileOperations()
    { }
    
    /// <summary>
    /// Given a directory name delete this directory and all sub-directories and associated files.
    /// </summary>
    public static void RecursiveDeleteDirectory(string directoryName) 
    {
      DirectoryInfo dirInfo = new DirectoryInfo(directoryName);
      foreach (DirectoryInfo subDir in dirInfo.GetDirectories()) 
      {
        RecursiveDeleteDirectory(subDir.FullName);
      }

      Directory.Delete(directoryName, true);
    }

    /// <summary>
    /// Given a directory name and a search pattern return all filenames that match the search pattern, recurse through sub-directories.
    /// </summary>
    public static StringCollection RecursiveGetFiles(string directoryName, string searchPattern)
    {
      StringCollection fileNames = new StringCollection();
      fileNames.AddRange(Directory.GetFiles(directoryName, searchPattern));

      DirectoryInfo dirInfo = new DirectoryInfo(directoryName);
      foreach (DirectoryInfo subDir in dirInfo.GetDirectories()) 
      {
        foreach (object file in RecursiveGetFiles(subDir.FullName, searchPattern))
        {
          fileNames.Add((string)file);
        }
      }

      return fileNames;
    }
    
    /// <summary>
    /// Compares two files and returns a boolean result, files both exist or both do not exist then they match.
    /// </summary>
    public static bool CompareFiles(string filenameA, string filenameB) 
    {
      bool fileExistsA = File.Exists(filenameA);
      bool fileExistsB = File.Exists(filenameB);

      //If both files do not exist, they match.
      if(fileExistsA==false && fileExistsB==false) 
      {
        return true;
      }

      //If one file exists and the other doesn't then they don't match.
      if(fileExistsA!=fileExistsB) 
      {
        return false;
      }

      FileInfo fileInfoA = new FileInfo(filenameA);
      FileInfo fileInfoB = new FileInfo(filenameB);

      return ((fileInfoA.Attributes==fileInfoB.Attributes)
        && (fileInfoA.CreationTime==fileInfoB.CreationTime)
        && (fileInfoA.Extension==fileInfoB.Extension)
        && (fileInfoA.LastAccessTime==fileInfoB.LastAccessTime)
        && (fileInfoA.LastWriteTime==fileInfoB.LastWriteTime)
        && (fileInfoA.Length==fileInfoB.Length)
        && (fileInfoA.Name==fileInfoB.Name));
    }

    /// <summary>
    /// Given a directory name, delete this directory and all sub-directories and associated files.
    /// </summary>
    public static bool DeleteDirectoryNoThrow(string directoryName) 
    {
      if(Directory.Exists(directoryName)) 
      {
        try 
        { 
          FileOperations.RecursiveDeleteDirectory(directoryName);
          return true;
        } 
        catch(Exception) 
        { 
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Delete a file, and throw no error if the file does not exist.
    /// </summary>
    public static bool DeleteFileNoThrow(string fileName) 
    {
      if(File.Exists(fileName)) 
      {
        try 
        { 
          File.Delete(fileName);
          return true;
        } 
        catch(Exception) 
        { 
          return false;
        }
      }

      return true;
    }
    }
}
