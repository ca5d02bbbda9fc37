namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    /// <summary>Showing the filter strip for the diagram's objects (and for a plug-in's objects).</summary>
    public partial class FilteredPrintServerOverviewControl
    {
        /// <summary>Shows the filter row above the diagram and fits its columns.</summary>
        public void Show(OutputManagementDiagram diagram)
        {
            gridView1.OptionsView.ShowAutoFilterRow = true;
            FilterObject();
            Show();
            diagram.Invalidate();
        }

        /// <summary>Shows the filter row, filtered to the plug-in's objects.</summary>
        public void Show(OutputManagementDiagram diagram, Plugin plugin)
        {
            Show(diagram);
            if (plugin != null)
                gridView1.ActiveFilterString = "[PrintGroup] = '" + plugin.ToString().Replace("'", "''") + "'";
        }
    }
}
