using System;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using ElteLix.Administrator.Properties;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.Devices
{
    [Flags]
    enum SnmpDataRefreshType
    {
        None = 0,
        MakeModel = 1,
        State = 2,
        All = 3
    }
}
