using ElteLix.Administrator.StringResources;
using System;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using ElteLix.Administrator.Logic;
using ElteLix.Administrator.Properties;
using ElteLix.DataTransferObjects;

namespace ElteLix.Administrator.ContextViews
{
    [Flags]
    internal enum JoinWithDataObjectCacheReloadOptions
    {
        None = 0,
        Force = 1,
        Mismatch = 2
    }
}
namespace ElteLix.Administrator.ContextViews
{
    public enum InformationReason
    {
        Error,
        Warning,
        Information,
        Question,
    }
}
