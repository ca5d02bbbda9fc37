namespace ElteLix.Administrator.ContextViews.Branches
{
    /// <summary>The column of a branch's row that names its computer type, as the computer insert form reads it.</summary>
    public static class BranchType
    {
        public static class BranchTypes
        {
            public static class DataHelper
            {
                public const string StringFieldName = "BranchType";
            }
        }
    }
}
