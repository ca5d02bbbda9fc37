using System;
using System.Data;
using System.Windows.Forms;

using ElteLix.Administrator.Security;


namespace ElteLix.Administrator.Activities
{
	/// <summary>
	/// Summary description for ActivityControlCentre.
	/// 
	/// A static class for getting / publishing activity related information
	/// to all interested parties.
	/// </summary>
	partial class ActivityControlCentre
	{
		private static DataSet ActivityDataSet = new DataSet(); 

		public delegate void ShowHelpTopic(String HelpTopic);
		public static ShowHelpTopic showHelpTopic = null;

		private static DataRow currentActivity = null;

		public delegate void ActivityChanged();
		public static ActivityChanged activityChanged = null;

		private static DataRow currentActivityAction = null;						// the current ActivityAction

		public delegate void ActivityActionChanged();
		public static ActivityActionChanged activityActionChanged = null;

		public delegate void SetActivityExpanded(bool activityExpanded);			// when activityExpanded is true - all activities are shown (on select)
		public static SetActivityExpanded setActivityExpanded = null;				// when activityExpanded is false - only currently selected activity is shown (on deselect)

		private static bool activityExpanded = true;																// all the activity module activities are expanded (true); else just the selected one is shown (false)


		/// <summary>
		/// called once, and only once at startup
		/// </summary>
		private static void LoadActivities()
		{
		}

		public static DataRow[] ActivityList()
		{
			return null;
		}
		public static String ActivityName()
		{
			return null;
		}
		public static String ActivityDescription()
		{
			return null;
		}
		public static String ActivityHelpLink()
		{
			return null;
		}
		public static String ActivityKBaseLink()
		{
			return null;
		}
		public static int ActivityID_FromName(String activityName)
		{
			return 0;
		}
		public static int ActivityID
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}
		// selects an activity - sets the currentActivity field -- invokes activityChanged
		public static void SelectActivity(String activityName)
		{
		}

		public static DataRow [] ActivityActionList()
		{
			return null;
		}
		public static String ActivityActionName()
		{
			return null;
		}
		public static String ActivityActionDescription()
		{
			return null;
		}
		public static int ActivityActionID
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}
		/// <summary>
		/// selects an activity action node - sets the currentActivityAction field -- invokes activityActionChanged
		/// which causes the UI to change.
		/// </summary>
		public static string ActivityActionNode(int ActivityActionID)
		{
			return "";
		}

		private static ElteLix.Uniprint.BaseComClient.PSComService.ELogType logType;

		// selects the log type the activities show -- invokes activityChanged
		public static void SelectLogType(ElteLix.Uniprint.BaseComClient.PSComService.ELogType type)
		{
			logType = type;
			if (activityChanged != null)
				activityChanged();
		}

		// sets the whether the activities should be expanded
		public static bool ActivityExpanded
		{
			get
			{
				return activityExpanded;
			}
			set
			{
			}
		}
	}
}
