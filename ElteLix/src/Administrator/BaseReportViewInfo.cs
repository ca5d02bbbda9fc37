using System;
using System.Collections.Generic;

namespace ElteLix.Administrator {
    /// <summary>The columns of a context's report (list) view.</summary>
    [CLSCompliant(true)]
    public class BaseReportViewInfo {
        public readonly List<BaseReportViewColumn> Columns = new List<BaseReportViewColumn>();
    }
}
