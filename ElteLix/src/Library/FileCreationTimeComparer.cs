/*
 * Orders FileInfo objects by CreationTime, oldest first, for non-generic sorting such as
 * Array.Sort with an IComparer.
 */
using System;
using System.Collections;
using System.IO;

namespace ElteLix.Library
{
  public sealed class FileCreationTimeComparer: IComparer
  {
    public FileCreationTimeComparer()
    {}

    public int Compare(object x, object y)
    {
      FileInfo xInfo = (FileInfo) x;
      FileInfo yInfo = (FileInfo) y;
      return DateTime.Compare(xInfo.CreationTime, yInfo.CreationTime);
    }
  }
}
