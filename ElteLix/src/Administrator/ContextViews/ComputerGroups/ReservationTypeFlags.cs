/*
 * Bit flags choosing which kinds of reservation a computer group allows, each with a localized
 * description.
 */
using System;
using System.ComponentModel;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.ComputerGroups
{
    [Flags]
    public enum ReservationTypeFlags
    {
        [SRDescription("ReservationTypeFlags.ImmediateReservationFlag.Description")]
        ImmediateReservationFlag = 1,
        [SRDescription("ReservationTypeFlags.QueuedReservationFlag.Description")]
        QueuedReservationFlag = 2,
        [SRDescription("ReservationTypeFlags.ScheduledReservationFlag.Description")]
        ScheduledReservationFlag = 4,
        /// <summary>
        /// All is the OR of the three kinds, 1|2|4 = 7, so a new kind has to be added here too for
        /// All to include it.
        /// </summary>
        All = ImmediateReservationFlag | QueuedReservationFlag | ScheduledReservationFlag
    }
}
