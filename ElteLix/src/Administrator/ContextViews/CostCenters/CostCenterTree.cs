/*
 * The cost centres of a constraint as the constraint editor's tree holds them: a checked node is a cost centre,
 * its Content the nodes below it (a node with content is a group, not a cost centre of its own), and the
 * constraint the node was checked in. User.HiddenUpdate walks these trees (Flatten) to carry a user's payment
 * locations over from the group's constraints.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ElteLix.Administrator.ContextViews.CostCenters
{
    /// <summary>A node met while a tree is walked, with the nodes above it.</summary>
    public class Parameter<T> where T : CostCenter
    {
        public T Node { get; set; }
        public List<T> Path { get; set; }

        /// <summary>The nodes below the node.</summary>
        public IEnumerable<T> Content
        {
            get { return Node == null ? Enumerable.Empty<T>() : Node.Content.OfType<T>(); }
        }
    }

    public partial class CostCenter
    {
        private readonly List<CostCenter> _content = new List<CostCenter>();

        /// <summary>A node of the constraint tree: the cost centre node, checked in below the group node.</summary>
        public CostCenter(CostCenter group, CostCenter node, Action<CostCenter> checkIn)
            : this(node.DataRow)
        {
            this._id = node._id;
            this._name = node._name;
            this.DBCategoryID = node.DBCategoryID;
            this.Group = group;
            this._content.AddRange(node._content);
            checkIn(this);
        }

        /// <summary>The nodes below this one in the constraint tree.</summary>
        [Browsable(false)]
        public List<CostCenter> Content { get { return this._content; } }

        /// <summary>The group node this node was checked in below.</summary>
        [Browsable(false)]
        public CostCenter Group { get; private set; }

        /// <summary>The constraint this node is checked in.</summary>
        [Browsable(false)]
        public IConstraintCostCenter CostCenterConstraint { get; set; }

        /// <summary>What is done to a node when it is checked in.</summary>
        public static Action<CostCenter> CheckIn(Action<CostCenter> checkIn)
        {
            return checkIn;
        }

        /// <summary>Whether the cost centre is this node or below it; the node found is checked in.</summary>
        public bool Contains(int id, Action<CostCenter> checkIn)
        {
            CostCenter found = this.Id == id ? this : this._content.FirstOrDefault(c => c.Contains(id, checkIn));
            if (found == this)
                checkIn(this);
            return found != null;
        }

        /// <summary>The nodes of the tree, depth first from the root; children gives the nodes below a node.</summary>
        public IEnumerable<Parameter<T>> Flatten<T>(Func<Parameter<T>, Parameter<T>, IEnumerable<Parameter<T>>> children, Parameter<T> root) where T : CostCenter
        {
            var pending = new Stack<Parameter<T>>();
            pending.Push(root);
            while (pending.Count > 0)
            {
                Parameter<T> parameter = pending.Pop();
                yield return parameter;
                foreach (Parameter<T> child in children(parameter, parameter).Reverse())
                    pending.Push(child);
            }
        }
    }

    public partial class ConstraintCostCenter<T>
    {
        private List<CostCenter> _checkedNodes;

        /// <summary>The cost centres checked in this constraint (its selections, as the cost centres loaded).</summary>
        [Browsable(false)]
        public List<CostCenter> CheckedNodes
        {
            get
            {
                return _checkedNodes ?? (_checkedNodes = SelectedObjects
                    .Select(s => Cache.FindObject<CostCenter>(new UniquenessConstraint("Id", s.Id)))
                    .Where(c => c != null).ToList());
            }
        }

        /// <summary>Puts the cost centres below each checked group in the group's place.</summary>
        public ConstraintCostCenter<T> EliminateGroupIDs()
        {
            _checkedNodes = CheckedNodes.SelectMany(Leaves).ToList();
            return this;
        }

        private static IEnumerable<CostCenter> Leaves(CostCenter node)
        {
            return node.Content.Count == 0 ? new[] { node } : node.Content.SelectMany(Leaves);
        }
    }
}
