namespace ElteLix.Administrator.ContextViews.ComputerGroups
{
    partial class ComputerGroupDataView
    {
        /// <summary>The column of the groups' table that the view stands for.</summary>
        public string DataPropertyName { get; set; }
    }
}
