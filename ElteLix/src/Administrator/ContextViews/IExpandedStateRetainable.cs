/*
 * Gets and restores which tree paths are expanded, each path given as a string array.
 */
using System.Collections.Generic;

namespace ElteLix.Administrator.ContextViews
{
    internal interface IExpandedStateRetainable
    {
        IList<string[]> GetExpandedPaths();
        void SetExpandedPaths(IList<string[]> paths);
    }
}
