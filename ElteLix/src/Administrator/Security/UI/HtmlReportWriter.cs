/*
 * Builds a plain-language HTML summary of one role's privileges. WriteRow is called once per tree
 * node in order; it turns the record at the node's Id into a "Grant" sentence and counts skipped
 * NONE entries. A run of skipped entries becomes one blank line before the next sentence.
 * GetHtmlContent then collapses repeated blank lines, drops trailing ones and HTML-encodes each
 * line.
 */
#region

using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Text;
using DevExpress.XtraTreeList.Nodes;

#endregion

namespace ElteLix.Administrator.Security.UI
{
	internal class HtmlReportWriter
	{
		readonly List<string> lines = new List<string>();
		/// <summary>
		/// Counts NONE entries skipped since the last written line.
		/// </summary>
		private int emptyLines;
		private string currentRole;
		private BindingList<ResourcePrivilege> datasource;

		public HtmlReportWriter(string currentRole, BindingList<ResourcePrivilege> datasource)
		{
			this.currentRole = currentRole;
			this.datasource = datasource;
		}

		private string GetPrivilegeString(ResourcePrivilege resourcePrivilege)
		{
			if (resourcePrivilege == null)
				return null;

			if (resourcePrivilege.ResourceObject.IsPrinter())
			{
				// "Use Printer" only without MANAGE, so a printer holding both shows "Manage Printer".
				if (((Privilege.BASIC | Privilege.MANAGE) & resourcePrivilege.Privilege)
				    == Privilege.BASIC)
				{
					return "Use Printer";
				}
				
				if ((Privilege.MANAGE & resourcePrivilege.Privilege)
				         == Privilege.MANAGE)
				{
					return "Manage Printer";
				}
			}
			
			// For a queue, any READ bit is enough.
			if (resourcePrivilege.ResourceObject.IsQueue() && (resourcePrivilege.Privilege & Privilege.READ) != 0)
			{
				return "See Jobs and Printer";
			}

			// Every other case falls back to the LookUp text.
			return Privilege.LookUp(resourcePrivilege.Privilege);
		}

		public bool WriteRow(TreeListNode node)
		{
			// The node Id is used as an index into the list, so it must match the entry's
			// position; an out-of-range Id writes nothing.
			if (node == null || datasource == null || node.Id < 0 || node.Id >= datasource.Count)
				return false;

			var resourcePrivilege = datasource[node.Id];

			if (resourcePrivilege == null)
				return false;

			int privilege = resourcePrivilege.Privilege;

			if (privilege == Privilege.NONE)
			{
				emptyLines++;
				return false;
			}

			if (emptyLines > 0)
			{
				lines.Add("");
				emptyLines = 0;
			}

			string target = resourcePrivilege.ResourceObject.GetResourceType() == ResourceObject.TYPE_ANYOBJECT
			                	? "all objects"
			                	: "the " + resourcePrivilege.ResourceObject.GetResourceType() + " " +
			                	  resourcePrivilege.ResourceObject.Name;

			// For example, role "Ops" with READ on queue Q1 gives "Grant Ops See Jobs and Printer
			// on the " plus the queue's type text, then " Q1".
			lines.Add("Grant " + currentRole + " " + GetPrivilegeString(resourcePrivilege) + " on " + target);
			return true;
		}

		public string GetHtmlContent()
		{
			// Compress all blank lines to a single line.
			var filteredLines = new List<string>();
			bool hasToWriteLine = true;
			foreach (string line in lines)
			{
				if (line != "")
				{
					filteredLines.Add(line);
					hasToWriteLine = true;
				}
				else
				{
					// Only the first blank line in a run is kept.
					if (hasToWriteLine)
					{
						filteredLines.Add("");
						hasToWriteLine = false;
					}
				}
			}

			// Remove all trailing blank lines.
			while (filteredLines.Count > 0 && string.IsNullOrEmpty(filteredLines[filteredLines.Count - 1]))
			{
				filteredLines.RemoveAt(filteredLines.Count - 1);
			}

			// Build and format the HTML report.
			var sb = new StringBuilder();

			foreach (string line in filteredLines)
			{
				// Encoding prevents role or object names from being read as markup.
				sb.Append(WebUtility.HtmlEncode(line));
				sb.Append("<br/>");
			}

			return "<HTML><HEAD></HEAD><BODY style=\"font-family: Arial; font-size: 80%\">" + sb + "</BODY></HTML>";
		}
	}
}
