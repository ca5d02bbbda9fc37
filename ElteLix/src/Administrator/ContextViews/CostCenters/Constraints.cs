/*
 * Bit flags naming which kinds of entity constrain a cost center; they combine with OR.
 */
using ElteLix.Uniprint.BaseComClient;
using System;

namespace ElteLix.Administrator.ContextViews.CostCenters
{
    [Flags]
    public enum Constraints
    {
        Users = 0x1,
        UserGroups = 0x2,
        Queues = 0x4,
        ParentCostCenters = 0x8,
    }
}
