/*
 * Base editing panel contract: lifecycle calls, a can-continue check and validation state, with
 * update outcomes raised as events.
 */
namespace ElteLix.Administrator
{
    using System;

    public interface IEditablePanel
    {
        event EventHandler UpdateCancelled;

        event EventHandler<UpdateCompletedEventArgs> UpdateCompleted;

        void Clear();
        bool GetCanContinue();
        void Initialize();
        void Reset();

        bool HasValidationErrors { get; }
    }
}
