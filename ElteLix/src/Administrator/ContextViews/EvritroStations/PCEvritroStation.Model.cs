/*
 * The containment a PC station's code walks (its parent group, the root, its children), the prompts it carries, and
 * the insert of a new station. The console keeps its stations in one flat list: a station has no parent, root or
 * children here, so the queue and plan checks that go through them find nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Administrator.ContextViews.Prompts;
using ElteLix.Administrator.ContextViews.Queues;

namespace ElteLix.Administrator.ContextViews.EvritroStations
{
    public partial class PCEvritroStation
    {
        private PCEvritroStation GetParent() { return null; }

        private PCEvritroStation GetParent(int level) { return null; }

        private T GetParent<T>() where T : DataObject { return null; }

        private PCEvritroStation GetRoot() { return null; }

        private IEnumerable<T> GetChildren<T>() { return Enumerable.Empty<T>(); }

        /// <summary>Writes the queue the station releases to.</summary>
        private void QueueUpdate(Queue queue) { queue.Update(AdminGlobal.DBClient); }

        /// <summary>The prompts the station shows (its "Prompts" value).</summary>
        private IEnumerable<Prompt> PromptCommand
        {
            get { return this.GetValue<IEnumerable<Prompt>>("Prompts") ?? Enumerable.Empty<Prompt>(); }
        }

        /// <summary>The id a station holds until its insert gives it one.</summary>
        protected const int dummy_id = 0;

        /// <summary>The station's job accounting, tracking and viewer flags, off for a new station.</summary>
        [Browsable(false)]
        protected bool Accounting { get { return this.GetValue<bool>("Accounting"); } set { this.SetValue("Accounting", value); } }

        [Browsable(false)]
        protected bool AutoTrack { get { return this.GetValue<bool>("AutoTrack"); } set { this.SetValue("AutoTrack", value); } }

        [Browsable(false)]
        protected bool SendToViewer { get { return this.GetValue<bool>("SendToViewer"); } set { this.SetValue("SendToViewer", value); } }

        /// <summary>Inserts the station through the procedure, which answers the new id.</summary>
        protected void Create(PSComDBClient dbClient, string procedure)
        {
            Func<DataObject, object> id = o => o == null ? null : (object)o.Id;
            this.Id = Convert.ToInt32(dbClient.ExecuteScalar(procedure,
                new PSComDBParameter("@Name", this.Name),
                new PSComDBParameter("@Description", this.Description),
                new PSComDBParameter("@OperationType", (int)this.OperationType),
                new PSComDBParameter("@DefaultOperationType", (int)this.DefaultOperationType),
                new PSComDBParameter("@ExternalName", this.ExternalName),
                new PSComDBParameter("@Bank.Id", id(this.StationBank)),
                new PSComDBParameter("@PrintServer.Id", id(this.PrintServer)),
                new PSComDBParameter("@SignupServer.Id", id(this.SignupServer)),
                new PSComDBParameter("@Accounting", this.Accounting),
                new PSComDBParameter("@AutoTrack", this.AutoTrack),
                new PSComDBParameter("@SendToViewer", this.SendToViewer)));
        }

        /// <summary>The prompts to remove with the station.</summary>
        private object PromptDelete
        {
            set { this.SetValue("PromptDelete", value); }
        }
    }
}
