namespace ElteLix.Communications.Contracts.Subscription
{
    /// <summary>
    /// What a subscriber asked for: the event it wants (empty for every event) and who it is.
    /// </summary>
    public class SubscribeRequest
    {
        public string EventName { get; set; }

        public string SubscriberId { get; set; }
    }
}
