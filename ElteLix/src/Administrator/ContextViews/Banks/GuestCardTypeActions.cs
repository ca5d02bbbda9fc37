/*
 * Declares the card-type actions for guest card definitions, each shaped as a WinForms event
 * handler that takes a sender and EventArgs.
 */
using System;
using ElteLix.Uniprint.BaseComClient;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.StringResources;
using ElteLix.Administrator.Properties;

namespace ElteLix.Administrator.ContextViews.Banks
{
    public interface GuestCardTypeActions
    {
        // GuestCardDefinitions Actions
        void addAdditionalCards(Object sender, EventArgs e);
        void deleteCardType(Object sender, EventArgs e);
    }

}
