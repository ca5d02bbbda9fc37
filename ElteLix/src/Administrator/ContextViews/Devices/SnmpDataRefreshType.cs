/*
 * Bit flags for which SNMP data to refresh: make and model, state, or both (All = 3); the later
 * names are aliases that share those same values.
 */
using System;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using ElteLix.Administrator.Properties;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.Devices
{
    [Flags]
    public enum SnmpDataRefreshType
    {
        None = 0,
        MakeModel = 1,
        State = 2,
        All = 3,
        NoChange = None,
        Update = MakeModel,
        Refresh = State,
        OnlineState = State,
        DeviceOnly = State,
        ComponentRefresh = All
    }
}
