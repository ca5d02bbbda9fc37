/*
 * Control contract exposing validation events plus its current validity and error text.
 */
namespace ElteLix.Administrator
{
    using System;

    public interface IValidatingControl
    {
        event System.ComponentModel.CancelEventHandler Validating;

        event EventHandler Validated;

        string ErrorText { get; }

        bool IsValid { get; }
    }
}
