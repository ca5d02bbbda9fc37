namespace ElteLix.Administrator.ContextViews.Queues
{
    public partial class Queue
    {
        /// <summary>The fields the device configuration assistant lets the administrator edit.</summary>
        public const string NameProperty = "Name", DescriptionProperty = "QueueDescription", AssetTagProperty = "AssetTag";

        /// <summary>The columns of a queue (device) row, by their database names.</summary>
        public static class ColumnName
        {
            public const string id = "id";
            public const string name = "name";
            public const string server = "server";
            public const string active = "active";
            public const string visible = "visible";
            public const string weight = "weight";
            public const string hold_period = "hold_period";
            public const string printer_type = "printer_type";
            public const string def_cost_rule_id = "def_cost_rule_id";
            public const string verbose = "verbose";
            public const string use = "use";
            public const string queue_dispatcher = "queue_dispatcher";
            public const string queue_datatype = "queue_datatype";
            public const string password = "password";
            public const string max_to_login = "max_to_login";
            public const string management_zone = "management_zone";
            public const string loglevel = "loglevel";
            public const string expression_rule_id = "expression_rule_id";
            public const string dyn_weight_expression_rule_id = "dyn_weight_expression_rule_id";
            public const string dyn_hold_expression_rule_id = "dyn_hold_expression_rule_id";
            public const string device_status = "device_status";
            public const string designated_server = "designated_server";
            public const string def_datatype = "def_datatype";
            public const string application = "application";
            public const string agent_address = "agent_address";
            public const string acct_level = "acct_level";
        }
    }
}
