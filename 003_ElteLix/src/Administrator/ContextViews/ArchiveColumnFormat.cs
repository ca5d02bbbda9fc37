namespace ElteLix.Administrator.ContextViews
{
	public class ArchiveColumnFormat
	{
		public int TransactionType
		{
			get;
			set;
		}

		public string DBColumn
		{
			get;
			set;
		}

		public string Format
		{
			get;
			set;
		}

		public string Title
		{
			get;
			set;
		}
	}
}
