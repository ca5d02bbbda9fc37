using System;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using ElteLix.Administrator.Controls;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    /// <summary>
    /// Property attribute to trigger the obscure string UIEditor and configure the editor's wording
    /// </summary>
    /// <seealso cref="ObscureStringEditor" />.
    [AttributeUsage(AttributeTargets.Property)]
    public class ObscureStringAttribute : Attribute
    {
        /// <summary>
        /// The entry dialog's title bar's title to be displayed
        /// </summary>
        public string Title { get; private set; } 

        /// <summary>
        /// The entry box's label to be displayed on the entry dialog itself
        /// </summary>
        public string Entry { get; private set; }

        /// <summary>
        /// The confirmation box's label to be displayed on the entry dialog itself
        /// </summary>
        public string Confirm { get; private set; }

        /// <summary>
        /// Allow an empty value - defaults to False
        /// </summary>
        public bool AllowEmptyValue { get; set; }

        /// <summary>
        /// The message to be displayed if the two values did not
        /// match when attempting to accept the values.
        /// </summary>
        public string MismatchError { get; set; }

        /// <summary>
        /// Constructor that takes three string parameters
        /// </summary>
        /// <param name="title">The title of the Title bar for the entry dialog when entering an obscure string.</param>
        /// <param name="entry">The Entry label when entering a new obscure string.</param>
        /// <param name="confirm">The Confirm label when entering a new obscure string.</param>
        public ObscureStringAttribute(string title, string entry, string confirm)
        {
            Title = title;
            Entry = entry;
            Confirm = confirm;
            MismatchError = ElteLix.Administrator.ContextViews.DataObjects.PasswordUpdates.StringsMismatchError;
            AllowEmptyValue = false;
        }

    }
}
