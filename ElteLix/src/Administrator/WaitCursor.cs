/*
 * Shows a wait cursor on the form that holds a given control while one or more WaitCursor objects
 * for that form are alive, and puts the earlier cursor back when the last one is disposed. A
 * static table counts live instances per root control, which is the parent form, or the control
 * itself when it has no form. The constructor increments that count and Dispose decrements it,
 * both under one static lock. Only the first instance for a root stores the cursor, and only the
 * instance that brings the count to zero restores it, so nested using blocks on one form share one
 * store/restore pair.
 */
using System;
using System.Windows.Forms;
using System.Collections;

namespace ElteLix.Administrator
{
    public sealed class WaitCursor : IDisposable
    {
        /// <summary>
        /// Maps each root control to its live-instance count as a boxed int. An entry exists only
        /// while its count is above zero. Every instance on every thread shares it, so each access
        /// goes through waitCursorReferencesLock.
        /// </summary>
        static Hashtable waitCursorReferences = new Hashtable(5);
        static object waitCursorReferencesLock = new object();

        /// <summary>
        /// Holds the control as passed in. Dispose uses the root found at construction rather
        /// than working it out again from this field.
        /// </summary>
        Control control;

        /// <summary>
        /// The root control whose entry this instance counted at construction.
        /// </summary>
        Control rootControl;

        /// <summary>
        /// Constructs a new WaitCursor which will set the cursor for the specified control
        /// to the wait cursor.
        /// </summary>
        /// <param name="control">The control that the wait cursor should apply to.</param>
        public WaitCursor(Control control) : this(control, Cursors.WaitCursor)
        {
            
        }

        /// <summary>
        /// Constructs a new WaitCursor which will set the cursor for the specified control.
        /// </summary>
        /// <param name="control">The control that the wait cursor should apply to.</param>
        /// <param name="waitCursor">The wait cursor.</param>
        public WaitCursor(Control control, Cursor waitCursor)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }

            this.control = control;
            Control rootControl = control;
            // Counting per form means wait cursors on two different child controls of one form hit
            // the same entry. For example, two nested instances give a count of 2, and the form's
            // cursor is stored only once.
            Form parentForm = control.FindForm();
            if (parentForm != null)
            {
                rootControl = parentForm;
            }
            this.rootControl = rootControl;

            //Put statements in a try block otherwise the statements after the lock may never be called 
            //if an exception occurs within the lock statement
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(waitCursorReferencesLock, ref lockTaken);
                // In the nested case an entry already exists, so only the count rises and the
                // cursor stays as the first instance set it.
                if (waitCursorReferences.ContainsKey(rootControl))
                {
                    waitCursorReferences[rootControl] = (int)waitCursorReferences[rootControl] + 1;
                }
                else
                {
                    //When the object is released the control's cursor will be restored back to it's original cursor.
                    rootControl.StoreCurrentCursor(waitCursor);
                    waitCursorReferences[rootControl] = 1;                    
                }
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(waitCursorReferencesLock);
                }
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(waitCursorReferencesLock, ref lockTaken);
                Control rootControl = this.rootControl;

                //Decrease the reference count regardless
                waitCursorReferences[rootControl] = (int)waitCursorReferences[rootControl] - 1;

                //As soon as the reference count hits zero it is important that we set the cursor back to the 
                //previous cursor at the point that the first WaitCursor was instantiated. This is where the 
                //validity of the reference count comes in - if it always incremented each time and we don't perform 
                //the check to decrement then the count would never reach zero however we need the count to reach 
                //zero to make sure the references are removed - so we're back to where we started from.
                if ((int)waitCursorReferences[rootControl] <= 0)
                {
                    rootControl.RestoreCurrentCursor();
                    waitCursorReferences.Remove(rootControl);
                }
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(waitCursorReferencesLock);
                }
            }
        }

        #endregion
    }
}
