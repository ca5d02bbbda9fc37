#region Using directives
using System;
using System.Resources;
using System.Xml.XPath;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows;
using System.Windows.Controls.Primitives;
using ElteLix.SecureRelease.Contracts;
using ElteLix.Communications.Contracts;
using ElteLix.Uniprint.Data;
using ElteLix.Administrator.ContextViews;
using ElteLix.Library;
using ElteLix.Administrator.Report;
using ElteLix.Administrator.Library.PushButtonPort;
using System.DirectoryServices;
using System.Security.AccessControl;
using System.Windows.Markup;
using System.ServiceModel;
using ElteLix.Administrator.Planner;
using ElteLix.Administrator.Security;
#endregion
namespace ElteLix.Administrator.ContextViews
{
    /// <summary>
    /// An attribute holding the version of a data object grid
    /// </summary>
    public class DataObjectGridVersionAttribute : Attribute
    {
        /// <summary>
        /// The version attribute
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Returns the version
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Version;
        }
    }
}
