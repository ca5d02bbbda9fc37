using System;

namespace ElteLix.Administrator.ContextViews.Prompts
{
    /// <summary>The designer settings InitializeComponent gives the prompt view.</summary>
    partial class PromptDataView
    {
        public Type IconableResourceType { get; set; }
        public bool Static { get; set; }
        public bool ResizeColumns { get; set; }
        public string SummaryFormat { get; set; }
        public bool PurgeContext { get; set; }
    }
}
