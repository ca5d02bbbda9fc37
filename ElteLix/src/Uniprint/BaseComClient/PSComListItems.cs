namespace ElteLix.Uniprint.BaseComClient
{
    // The items of the server's lists that the console binds to its grids (AdminGlobal.RepopulateDataObject turns a
    // list of them into a binding list); the console reads none of their members.

    /// <summary>A basket of print jobs.</summary>
    public class PSBasket
    {
    }

    /// <summary>An alert the server raised.</summary>
    public class PSAlert
    {
    }

    /// <summary>An event of a print-room strip.</summary>
    public class PStripEvent
    {
    }

    /// <summary>An access time.</summary>
    public class PSAccessTime
    {
    }

    /// <summary>A service of the managed-print server.</summary>
    public class MPService
    {
    }

    /// <summary>The configuration of an element of an entity type.</summary>
    public class EntityTypeElementConfiguration
    {
    }
}
