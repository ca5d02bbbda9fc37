/*
 * Represents one ordered regular-expression row, holding an order value, a match and pre- and
 * post-match text. Populate loads it from a DataRow, and the update, create and delete methods
 * hand it to PSComDBClient. SwapOrderWith exchanges the OrderBy values of two entries in three
 * saved steps, with each step nested in the one before.
 */
using ElteLix.Administrator.ContextViews.SystemSettings;
using ElteLix.Uniprint.BaseComClient;

using System.ComponentModel;
using System.Data;

namespace ElteLix.Administrator.ContextViews.SystemSettings
{
    [RefreshDataObjectPolicy(DisableCascadeRefresh = true)]
    public class RegularExpression : DataObject, IDatabaseUpdateAction, IDatabaseCreateAction, IDatabaseDeleteAction
    {
        private byte[] _timestamp;
        private int _id;
        private int _orderBy;
        private string _match;
        private string _preMatch;
        private string _postMatch;

        public RegularExpression()
            : base(null)
        {
            this.ApplyBulkChanges(dataObject =>
            {
            });
        }

        public RegularExpression(DataRow dataRow) : base(dataRow)
        {
        }

        [Browsable(false)]
        public byte[] Timestamp
        {
            get { return _timestamp; }
            set { UpdateSetProperty(ref _timestamp, value, (() => Timestamp)); }
        }

        [Browsable(false)]
        public int Id
        {
            get { return _id; }
            set { UpdateSetProperty(ref _id, value, (() => Id)); }
        }

        public int OrderBy
        {
            get { return _orderBy; }
            set
            {         
                UpdateSetProperty(ref _orderBy, value, (() => OrderBy));
            }
        }

        public string Match
        {
            get { return _match; }
            set
            {             
                UpdateSetProperty(ref _match, value, (() => Match));
            }
        }

        public string PreMatch
        {
            get { return _preMatch; }
            set
            {
             
                UpdateSetProperty(ref _preMatch, value, (() => PreMatch));
            }
        }

        public string PostMatch
        {
            get { return _postMatch; }
            set { UpdateSetProperty(ref _postMatch, value, (() => PostMatch)); }
        }

        public override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(sender, e);
        }

        public static DataTable Populate(PSComDBClient dbClient)
        {
            return dbClient.RegularExpressionGetAll();
        }

        /// <summary>
        /// The direct casts mean a DBNull in any of these columns throws an InvalidCastException.
        /// </summary>
        public override void Populate(DataRow dataRow)
        {
            _timestamp = (byte[])dataRow[RegularExpressionData.TimestampColumnName];
            _id = (int)dataRow[RegularExpressionData.IdColumnName];
            _orderBy = (int)dataRow[RegularExpressionData.OrderByColumnName];
            _match = (string)dataRow[RegularExpressionData.MatchColumnName];
            _preMatch = (string)dataRow[RegularExpressionData.PreMatchColumnName];
            _postMatch = (string)dataRow[RegularExpressionData.PostMatchColumnName];
        }

        public void Update(PSComDBClient dbClient)
        {
            dbClient.RegularExpressionUpdate(this);
        }

        /// <summary>
        /// Renumbering is requested with this object before the insert, so the order matters.
        /// </summary>
        public void Create(PSComDBClient dbClient)
        {
            dbClient.RegularExpressionRenumber(this);
            dbClient.RegularExpressionCreate(this);
        }

        public void Delete(PSComDBClient dbClient)
        {
            dbClient.RegularExpressionDelete(this);
        }

        /// <summary>Runs a step of a change on the console's database client, waiting for it to finish.</summary>
        private void ProgressSynchronized(System.Action<PSComDBClient> step)
        {
            step(AdminGlobal.DBClient);
        }

        /// <summary>
        /// Example with this at 10 and other at 20: other becomes 20-100000=-99980 and is saved,
        /// then this becomes -99980+100000=20 and is saved, then other becomes 10 and is saved. The
        /// large offset keeps the two saved rows from ever holding the same OrderBy between steps.
        /// </summary>
        internal void SwapOrderWith(RegularExpression other)
        {
            other.ProgressSynchronized((dbClient) =>
            {
                other.OrderBy = other.OrderBy - 100000;
                other.Update(dbClient);

                ProgressSynchronized((dbClient2) =>
                {
                    // The original value is captured before it is overwritten, because the
                    // innermost step gives it to other.
                    int orderBy = OrderBy;
                    OrderBy = other.OrderBy + 100000;
                    Update(dbClient2);

                    other.ProgressSynchronized((dbClient3) =>
                    {
                        other.OrderBy = orderBy;
                        other.Update(dbClient3);
                    });
                });
            });
        }
    }
}
