namespace ElteLix.Uniprint.BaseComClient
{
    /// <summary>The parts of an object mark (PSComClient.GetObjMark).</summary>
    public enum CompType { COMP_PQUEUELIBRARY = 1 }

    public enum EntityType { ENTITY_DATAEXPORT = 1 }

    public enum ObjectType { OLTP_QUEUE_DATABASE = 1 }
}
