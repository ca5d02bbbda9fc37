/*
 * Represents a power-off choice for a computer group's list editor. Shared static items cover the
 * entry whose value is a localized "don't power off" text and the fixed minute counts. GetItem
 * maps a stored column value to one of those shared instances, so reference comparisons such as
 * the != in the PowerOff setter match, and wraps any other value in a new item.
 */
using System;

using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.ComputerGroups
{
    public class PowerOffItem : IListBoxItem
    {

        public static PowerOffItem
            dontPowerOff = new PowerOffItem(SR.GetText("ComputerGroup.PowerOff.DontPowerOff")),
            minutes_5 = new PowerOffItem(5),
            minutes_10 = new PowerOffItem(10),
            minutes_15 = new PowerOffItem(15),
            minutes_20 = new PowerOffItem(20),
            minutes_30 = new PowerOffItem(30),
            minutes_60 = new PowerOffItem(60);
        
        object _value;
        int _id;

        public PowerOffItem(object value)
        {
            _value = value;
        }

        public object Value
        {
            get { return _value; }
            protected set { _value = value; }
        }

        /// <summary>
        /// Null whenever the value is not an int, as for dontPowerOff or after Name has been
        /// assigned.
        /// </summary>
        public int? Minutes
        {
            get { return _value as int?; }
        }

        /// <summary>
        /// Id and ListBoxId share _id, which stays 0 unless it is set.
        /// </summary>
        public int Id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        public string Name
        {
            get
            {
                return this.ToString();
            }
            // Assigning Name replaces the stored value with the string, so Minutes becomes null.
            set
            {
                this._value = value;
            }
        }

        public string ListBoxDisplayName
        {
            get
            {
                return this.ToString();
            }
        }

        public int ListBoxId
        {
            get { return this._id; }
        }

        public string DisplayText
        {
            get { return this.ListBoxDisplayName; }
        }

        /// <summary>
        /// Null and DBNull give null. A value equal to the dontPowerOff text returns that item.
        /// Otherwise the value is cast to int and matched against the minute items, so 30 returns
        /// minutes_30 and 45 returns a new item whose Minutes is 45.
        /// </summary>
        public static PowerOffItem GetItem(object value)
        {
            if (value == null || value == DBNull.Value)
                return null;
            if (value.Equals(dontPowerOff.Value))
            { return dontPowerOff; }
            if ((int)value == (int)minutes_5.Value)
            { return minutes_5; }
            if ((int)value == (int)minutes_10.Value)
            { return minutes_10; }
            if ((int)value == (int)minutes_15.Value)
            { return minutes_15; }
            if ((int)value == (int)minutes_20.Value)
            { return minutes_20; }
            if ((int)value == (int)minutes_30.Value)
            { return minutes_30; }
            if ((int)value == (int)minutes_60.Value)
            { return minutes_60; }
            else
                return new PowerOffItem(value);
        }

    }
}
