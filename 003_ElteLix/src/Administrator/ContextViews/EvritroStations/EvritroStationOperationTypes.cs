using System;
using System.ComponentModel;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.EvritroStations
{
    [Flags]
    public enum EvritroStationOperationTypes
    {
        [SRDescription("EvritroStationOperationTypes.Print.Description")]
        Print = 0x01,

        [SRDescription("EvritroStationOperationTypes.Copy.Description")]
        Copy = 0x02,

        [SRDescription("EvritroStationOperationTypes.Reservation.Description")]
        Reservation = 0x04,

        [SRDescription("EvritroStationOperationTypes.Account.Description")]
        Account = 0x08,

        [SRDescription("EvritroStationOperationTypes.AddValue.Description")]
        AddValue = 0x10
    }
}
