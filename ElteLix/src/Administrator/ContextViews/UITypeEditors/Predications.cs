using System;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    /// <summary>Item predicates shared by the list editors' filters.</summary>
    public static class Predications
    {
        /// <summary>Lists every item that has a value.</summary>
        public static readonly Func<object, bool> NullableValuesPredication = item => item != null;
    }
}
