namespace ElteLix.Administrator.Activities
{
	/// <summary>What the activities button shows.</summary>
	partial class ActivityControlCentre
	{
		/// <summary>The activity chosen last (0 when none).</summary>
		public static int newActivity
		{
			get { return ActivityID; }
		}

		/// <summary>The text of the activities button: the current activity's name.</summary>
		public static string ActivityButtonText
		{
			get { return ActivityName() ?? string.Empty; }
		}
	}
}
