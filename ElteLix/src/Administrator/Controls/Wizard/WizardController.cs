/*
 * Decides the order of wizard pages from a list of branches. Each branch pairs a source page type
 * with a function that picks the next page type from the shared WizardDataObject, and a branch
 * whose source type is null marks the start. Callers register branches, set WizardDataObject, then
 * call StartWizardPageType and, after each page, NextWizardPageType. A null result means no branch
 * matched.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ElteLix.Administrator.Controls.Wizard
{
    public partial class WizardController
    {
        #region Private, References

        //Just keep a cached list of possible branches for ease of use
        private List<WizardPageNavigationBranch> wizardPageNavigationBranches;
        /// <summary>
        /// Passed to every branch function when it is invoked, so functions see its values at
        /// navigation time. It is null if the parameterless constructor was used and nothing was
        /// set.
        /// </summary>
        private WizardDataObject wizardDataObject            ;

        /// <summary>The first page type mapped, the start when no branch from null is defined.</summary>
        private Type firstPageType;

        #endregion

        #region Constructors

        public WizardController()
        {
            wizardPageNavigationBranches = new List<WizardPageNavigationBranch>();
        }

        public WizardController(WizardDataObject wizardDataObject)
            : this()
        {
            this.WizardDataObject = wizardDataObject;
        }

        #endregion

        #region Private, Methods

        private class WizardPageNavigationBranch
        {
            public WizardPageNavigationBranch(Type fromType, Func<WizardDataObject, Type> getPageTypeFunction)
            {
                this.From = fromType;
                this.GetPageTypeFunction = getPageTypeFunction;
            }

            public Type From
            {
                get;
                set;
            }

            public Func<WizardDataObject, Type> GetPageTypeFunction
            {
                get;
                set;
            }
        }

        #endregion

        [Browsable(false)]
        public WizardDataObject WizardDataObject
        {
            get { return wizardDataObject; }
            set { wizardDataObject = value; }
        }

        #region Public, Methods

        /// <summary>
        /// Define a new navigation branch that would be take from 
        /// the from type to determine the next page to navigate to.
        /// </summary>
        /// <param name="fromType"></param>
        /// <param name="getPageTypeFunction"></param>
        public void AddWizardPageNavigationBranch(Type fromType, Func<WizardDataObject, Type> getPageTypeFunction)
        {
            // Branches are kept in insertion order and never replaced. A second branch for the
            // same source type is never reached, because lookups take the first match.
            wizardPageNavigationBranches.Add(new WizardPageNavigationBranch(fromType, getPageTypeFunction));
        }

        /// <summary>
        /// Maps a page type to the function that picks the page after it. The first page mapped starts the
        /// wizard unless a branch from null names the start.
        /// </summary>
        public void MapPage(Type pageType, Func<WizardDataObject, Type> getNextPageTypeFunction)
        {
            if (firstPageType == null)
                firstPageType = pageType;
            AddWizardPageNavigationBranch(pageType, getNextPageTypeFunction);
        }

        /// <summary>Maps a page type to the function that picks the page (or the end) after it.</summary>
        public void AssociateWizardPageWithTerminalAction(Type pageType, Func<WizardDataObject, Type> getNextPageTypeFunction)
        {
            MapPage(pageType, getNextPageTypeFunction);
        }

        public Type StartWizardPageType()
        {
            WizardPageNavigationBranch navigationBranch = wizardPageNavigationBranches.Find((navBranch) => navBranch.From == null);            
            if(navigationBranch != null)
            {
                System.Diagnostics.Debug.Assert(navigationBranch.GetPageTypeFunction != null, "A navigation branch should always respond to a type identifier.");
                // Example: with branches (null → PageA) and (PageA → PageB), this returns PageA.
                // NextWizardPageType(PageA) then returns PageB, and NextWizardPageType(PageB)
                // returns null.
                return navigationBranch.GetPageTypeFunction.Invoke(wizardDataObject);
            }
            return firstPageType;
        }

        public Type NextWizardPageType(Type currentPageType)
        {
            // Matching uses exact Type equality, so a subclass of a registered page type does not
            // match. Passing null finds the start branch.
            WizardPageNavigationBranch navigationBranch = wizardPageNavigationBranches.Find((navBranch) => navBranch.From == currentPageType);
            if (navigationBranch != null)
            {
                // The assert only runs in debug builds; otherwise a null function throws on
                // Invoke.
                System.Diagnostics.Debug.Assert(navigationBranch.GetPageTypeFunction != null, "A navigation branch should always respond to a type identifier");
                return navigationBranch.GetPageTypeFunction.Invoke(wizardDataObject);
            }
            return null;
        }

        #endregion
    }
}
