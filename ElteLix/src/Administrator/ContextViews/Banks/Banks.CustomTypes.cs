using System;
using System.Xml.Linq;

using ElteLix.Administrator.Controls.Wizard;

namespace ElteLix.Administrator.ContextViews.Banks
{
    #region ContextView
    public class GuestCardTypeDefinition : WizardDataObject, ICloneable, IComparable
    {
        private string _sampleCardId;
        private string _layout;
        private string _matchingExpression;

        public GuestCardTypeDefinition()
        {
            Clear();
        }

        public GuestCardTypeDefinition(GuestCardTypeDefinition guestCardTypeDefinition)
        {
            SampleCardId = guestCardTypeDefinition.SampleCardId;
            Layout = guestCardTypeDefinition.Layout;
            MatchingExpression = guestCardTypeDefinition.MatchingExpression;
        }

        /// <summary>
        /// A sample card id of this card type
        /// </summary>
        public string SampleCardId
        {
            get
            {
                return _sampleCardId;
            }
            set
            {
                if (_sampleCardId != value)
                {
                    _sampleCardId = value;
                    OnPropertyChanged("SampleCardId");
                }
            }
        }

        /// <summary>
        /// The layout of the card id
        /// </summary>
        public string Layout
        {
            get
            {
                return _layout;
            }
            set
            {
                if (_layout != value)
                {
                    _layout = value;
                    OnPropertyChanged("Layout");
                }
            }
        }

        /// <summary>
        /// The expression that card ids must match
        /// </summary>
        public string MatchingExpression
        {
            get
            {
                return _matchingExpression;
            }
            set
            {
                if (_matchingExpression != value)
                {
                    _matchingExpression = value;
                    OnPropertyChanged("MatchingExpression");
                }
            }
        }

        /// <summary>
        /// True when every part of the definition has been entered
        /// </summary>
        public bool IsComplete
        {
            get
            {
                return !string.IsNullOrEmpty(SampleCardId) && !string.IsNullOrEmpty(Layout) && !string.IsNullOrEmpty(MatchingExpression);
            }
        }

        /// <summary>
        /// True when no part of the definition has been entered
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return string.IsNullOrEmpty(SampleCardId) && string.IsNullOrEmpty(Layout) && string.IsNullOrEmpty(MatchingExpression);
            }
        }

        /// <summary>
        /// True when every part of the definition passes validation
        /// </summary>
        public bool IsValid
        {
            get
            {
                GuestCardTypeDefinitionValidator validator = new GuestCardTypeDefinitionValidator();
                return validator.ValidateIndividualProperty(this, "SampleCardId") == null
                    && validator.ValidateIndividualProperty(this, "Layout") == null
                    && validator.ValidateIndividualProperty(this, "MatchingExpression") == null;
            }
        }

        public void Clear()
        {
            SampleCardId = "";
            Layout = "";
            MatchingExpression = "";
        }

        /// <summary>Reads a card type from its &lt;cardType&gt; element of the bank's card-type list.</summary>
        public static GuestCardTypeDefinition FromXml(XElement cardType)
        {
            return new GuestCardTypeDefinition
            {
                SampleCardId = (string)cardType.Attribute("sampleCardId") ?? "",
                Layout = (string)cardType.Attribute("layout") ?? "",
                MatchingExpression = (string)cardType.Attribute("matchingExpression") ?? ""
            };
        }

        public XElement ToXml()
        {
            return new XElement("cardType",
                new XAttribute("sampleCardId", SampleCardId ?? ""),
                new XAttribute("layout", Layout ?? ""),
                new XAttribute("matchingExpression", MatchingExpression ?? ""));
        }

        public override string ToString()
        {
            return SampleCardId;
        }

        public object Clone()
        {
            return new GuestCardTypeDefinition(this);
        }

        public override bool Equals(object obj)
        {
            GuestCardTypeDefinition other = obj as GuestCardTypeDefinition;
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            return SampleCardId == other.SampleCardId
                && Layout == other.Layout
                && MatchingExpression == other.MatchingExpression;
        }

        public static bool operator ==(GuestCardTypeDefinition a, GuestCardTypeDefinition b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            {
                return false;
            }
            return a.Equals(b);
        }

        public static bool operator !=(GuestCardTypeDefinition a, GuestCardTypeDefinition b)
        {
            return !(a == b);
        }

        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 31 + (SampleCardId == null ? 0 : SampleCardId.GetHashCode());
            hash = hash * 31 + (Layout == null ? 0 : Layout.GetHashCode());
            hash = hash * 31 + (MatchingExpression == null ? 0 : MatchingExpression.GetHashCode());
            return hash;
        }

        int IComparable.CompareTo(object obj)
        {
            GuestCardTypeDefinition other = obj as GuestCardTypeDefinition;
            if (ReferenceEquals(other, null))
            {
                return 1;
            }
            return string.Compare(SampleCardId, other.SampleCardId, StringComparison.Ordinal);
        }
    }
    #endregion
}
