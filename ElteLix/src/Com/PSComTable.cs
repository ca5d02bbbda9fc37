/*
 * Holds tabular data in several ways: it writes a table into an outgoing packet, reads a table
 * from a received packet, a text table or a DataRow, and runs a stored procedure through
 * IDbCommand. Writing runs in a fixed order: AddColumn for each column, then Start, then the
 * values and an AddRow call for each row, then End. Reading keeps each row's values in a list with
 * a cursor, and GetRow, Next, MoveNext and IDataReader.Read each advance that cursor by one row.
 * The IDataRecord members read the row under the cursor, while the implicit conversion to
 * DataTable copies every row with .NET types, and that copy backs Tables, Data and FirstRow.
 */
using System;
using System.Data;

namespace ElteLix.Com
{
	/// <summary>
	/// Exposes DbDataAdapter's protected Fill(DataTable, IDataReader), which loads every row the
	/// reader yields into the table and returns the number of rows added.
	/// </summary>
	class PSComTableAdapter : System.Data.Common.DbDataAdapter
	{
		public PSComTableAdapter()
		{
		}

		public int FillFromReader( System.Data.DataTable dataTable, System.Data.IDataReader dataReader )
		{
			return Fill( dataTable, dataReader );
		}
	}

	[System.Runtime.InteropServices.ComVisible( true )]
	public class PSComTable : System.Data.IDataReader, System.Data.IDataRecord, IDisposable, System.Collections.Generic.IEnumerable<DataTable>
	{
		/// <summary>
		/// Holds one column's name and declared type; the DataTable conversion uses the declared
		/// type to type the column and to read each of its values.
		/// </summary>
		struct SColumn
		{
			public string Name;
			public PSComValue.EType ColType;
		}

		/// <summary>
		/// Sized by the encoding constructor or filled while decoding; it stays null for the
		/// default constructor, so AddColumn does nothing in that case.
		/// </summary>
		SColumn[] columns;
		int columnCount;
		/// <summary>
		/// Index of the next row GetRow hands out; ResetRows sets it back to 0.
		/// </summary>
		int currentRowCount;
		/// <summary>
		/// When writing, counts the AddRow calls whose total End writes; when reading, equals the
		/// number of entries in rows, which GetRow and the DataTable conversion both rely on.
		/// </summary>
		int rowCount;
		/// <summary>
		/// The row under the cursor, which ColumnByIndex and so every field accessor reads; each
		/// successful GetRow replaces it.
		/// </summary>
		PSComValue[] tableData;
		/// <summary>
		/// Holds one value array per decoded or added row, in column order.
		/// </summary>
		System.Collections.Generic.List<PSComValue[]> rows = new System.Collections.Generic.List<PSComValue[]>();
		PSComPacket encodePacket;
		/// <summary>
		/// True while writing into encodePacket and false while reading: GetRow steps through rows
		/// only when this is false, and the Encode methods write only when it is true.
		/// </summary>
		bool encoding;
		/// <summary>
		/// Set by Start; until then the Encode methods drop their values, so column headers always
		/// come before row data in the packet.
		/// </summary>
		bool started;
		int rowsPosition;
		/// <summary>
		/// The next slot AddColumn fills; calling AddColumn more times than the constructor's
		/// column count runs past the array and throws IndexOutOfRangeException.
		/// </summary>
		int currentColumn;
		private bool _isDisposed;
		/// <summary>
		/// Only Close clears this flag, and only IsClosed reads it.
		/// </summary>
		bool dataReaderOpened = true;

		/// <summary>
		/// Leaves the table in writing mode with no columns, so GetRow returns false until Add, or
		/// a constructor that loads rows, switches the table to reading.
		/// </summary>
		public PSComTable()
		{
			encoding = true;
			columns = null;
			columnCount = 0;
			currentRowCount = 0;
			rowCount = 0;
			tableData = null;
			currentColumn = 0;
		}

		/// <summary>
		/// Prepares to write a table of numColumn columns into encodePkt; nothing reaches the
		/// packet before Start.
		/// </summary>
		public PSComTable( PSComPacket encodePkt, int numColumn )
		{
			encoding = true;
			encodePacket = encodePkt;
			columns = new SColumn[numColumn];
			columnCount = numColumn;
			rowCount = 0;
			started = false;
			rowsPosition = 0;
			currentColumn = 0;
		}

		/// <summary>
		/// Set only by the connection constructor, and ReadAll needs it.
		/// </summary>
		IDbCommand command;
		/// <summary>
		/// Names of the all-null row that ReadAll hands on when the query returns nothing; null
		/// until InitQueryColumns is called.
		/// </summary>
		string[] queryColumns;

		/// <summary>
		/// A query run as a procedure on the connection, in the transaction (see Command and ReadAll).
		/// </summary>
		public PSComTable( IDbConnection connection, IDbTransaction transaction )
			: this()
		{
			// The caller still sets the procedure name and parameters through Command before
			// calling ReadAll.
			command = connection.CreateCommand();
			command.Transaction = transaction;
			command.CommandType = CommandType.StoredProcedure;
		}

		public IDbCommand Command
		{
			get { return command; }
		}

		/// <summary>
		/// The columns the query reads, as a select lists them; a column is named by what follows its last '.'.
		/// </summary>
		public void InitQueryColumns( string columns )
		{
			// Each comma-separated entry keeps what follows its last '.', trimmed, so "t.id,
			// u.name" gives "id" and "name". An entry without a dot is kept whole, because
			// LastIndexOf returns -1 and the substring then starts at 0.
			queryColumns = Array.ConvertAll( columns.Split( ',' ), c => c.Substring( c.LastIndexOf( '.' ) + 1 ).Trim() );
		}

		/// <summary>
		/// Runs the query and hands each row of its result sets to the callback until it returns false; a query
		/// without rows hands on one row of its query columns, all null.
		/// </summary>
		public void ReadAll( Callback callback )
		{
			bool any = false;
			// The using block also disposes the reader when the callback ends the read early by
			// returning false.
			using ( IDataReader reader = command.ExecuteReader() )
				do
				{
					// Rows from every result set go to the same callback; NextResult moves on to
					// the next set once the current one is exhausted.
					while ( reader.Read() )
					{
						any = true;
						if ( !callback( reader ) )
							return;
					}
				}
				while ( reader.NextResult() );
			// When no query columns are set, an empty result never calls the callback; when they
			// are set, the callback gets one row of nulls so it can still read the columns by
			// name.
			if ( any || queryColumns == null )
				return;
			// Columns added by name alone are typed string, and the new row holds DBNull in each
			// of them, so IsDBNull is true for every column.
			DataTable nulls = new DataTable();
			foreach ( string column in queryColumns )
				nulls.Columns.Add( column );
			nulls.Rows.Add( nulls.NewRow() );
			// The callback's return value is ignored here because no further row exists.
			using ( DataTableReader reader = nulls.CreateDataReader() )
				if ( reader.Read() )
					callback( reader );
		}

		/// <summary>
		/// A table of the one row, positioned on it; its values read as text.
		/// </summary>
		public PSComTable( DataRow row )
			: this()
		{
			// Switching to reading lets the GetRow call at the end place the cursor on the single
			// row.
			encoding = false;
			columnCount = row.Table.Columns.Count;
			columns = new SColumn[columnCount];
			PSComValue[] values = new PSComValue[columnCount];
			for ( int i = 0; i < columnCount; i++ )
			{
				columns[i].Name = row.Table.Columns[i].ColumnName;
				columns[i].ColType = PSComValue.EType.kString;
				// Every column is typed kString: a DBNull field becomes a null string value, and
				// any other field becomes its Convert.ToString text, so the number 42 reads back
				// as "42".
				values[i] = row[i] is DBNull ? new PSComValue( PSComValue.EType.kString ) : new PSComString( Convert.ToString( row[i] ), false );
			}
			rows.Add( values );
			rowCount = 1;
			// Positions the cursor on the row so that ColumnByName works at once, without the
			// caller calling GetRow.
			GetRow();
		}

		/// <summary>
		/// Decodes a table from srcPacket, which must be positioned at the column headers. The
		/// column and row counts come from the caller rather than from the packet, so they must
		/// match what the sender wrote.
		/// </summary>
		public PSComTable( int numColumns, int numRows, PSComPacket srcPacket )
		{
			encoding = false;
			columns = null;
			columnCount = numColumns;
			currentRowCount = 0;
			currentColumn = 0;
			rowCount = numRows;
			tableData = null;
			DecodeFromPacket( srcPacket );
		}

		public void AddColumn( string columnName, PSComValue.EType columnType )
		{
			// On a table built by the default constructor, columns is null and this call does
			// nothing.
			if ( columns != null )
			{
				columns[currentColumn].Name = columnName;
				columns[currentColumn].ColType = columnType;
				currentColumn++;
			}
		}

		public void Start()
		{
			// Writes only once: later calls, calls on a reading table and tables without columns
			// write nothing.
			if ( encoding && columns != null && !started )
			{
				// The table-start value carries the column count; each column's type byte and name
				// follow, in the order DecodeFromPacket reads them back.
				PSComTableStart tableStart = new PSComTableStart( ( uint ) columnCount );
				encodePacket.AddField( tableStart );
				for ( int i = 0; i < columns.Length; i++ )
				{
					encodePacket.EncodeUInteger8( ( byte ) columns[i].ColType );
					encodePacket.EncodeString( columns[i].Name );
				}
				started = true;
			}
		}

		/// <summary>
		/// Each Encode method passes its value to the packet only on a writing table after Start;
		/// otherwise the value is dropped without any error.
		/// </summary>
		public void EncodeInteger8( sbyte data, bool converted )
		{
			if ( encoding && started )
				encodePacket.EncodeInteger8( data, converted );
		}

		public void EncodeInteger32( int data, bool converted )
		{
			if ( encoding && started )
				encodePacket.EncodeInteger32( data, converted );
		}

		public void EncodeNull( ElteLix.Com.PSComValue.EType valueType )
		{
			if ( encoding && started )
				encodePacket.EncodeNull( valueType );
		}

		public void EncodeString( string data, bool converted )
		{
			if ( encoding && started )
				encodePacket.EncodeString( data, converted );
		}

		/// <summary>
		/// Only increments the count; the row's values must already have been written through the
		/// Encode methods, one per column in column order.
		/// </summary>
		public void AddRow()
		{
			rowCount++;
		}

		public void End()
		{
			// Writes the row count as a uint field after all the row values.
			encodePacket.AddField( (uint)rowCount );
		}

		public string ColNameFromIndex( int index )
		{
			string result = string.Empty;
			// An index out of range, or a table without columns, gives an empty string.
			if ( columns != null && index >= 0 && index < columnCount )
				result = columns[index].Name;
			return result;
		}

		public int ColIndexFromName( string colName )
		{
			int result = -1;
			if ( columns != null )
				for ( int i = 0; i < columnCount; i++ )
				{
					// The comparison is case-sensitive and the first match wins; a name that
					// matches no column gives -1.
					if ( columns[i].Name.CompareTo( colName ) == 0 )
					{
						result = i;
						break;
					}
				}
			return result;
		}

		public PSComValue.EType ColTypeFromIndex( int index )
		{
			// kNone marks an index out of range or a table without columns.
			PSComValue.EType result = PSComValue.EType.kNone;
			if ( columns != null && index >= 0 && index < columnCount )
				result = columns[index].ColType;
			return result;
		}

		public PSComValue ColumnByIndex( int index )
		{
			PSComValue result;
			// When tableData is null or the index is out of range, the result is a fresh default
			// value: not null and of type kNone, so its Value and AsString both give an empty
			// string.
			if ( tableData != null && index >= 0 && index < columnCount )
				result = tableData[index];
			else
				result = new PSComValue();
			return result;
		}

		public PSComValue ColumnByName( string colName )
		{
			// A missing name gives index -1 and therefore the default value above rather than an
			// exception; PSComRow's string indexer throws instead.
			return ColumnByIndex( ColIndexFromName( colName ) );
		}

		void DecodeFromPacket( PSComPacket srcPacket )
		{
// Need to read from the packet
			// Columns first
			columns = new SColumn[columnCount];
			tableData = new PSComValue[columnCount];
			// Reads one type byte and one name per column, matching what Start writes, then
			// rowCount rows of columnCount values each.
			for ( int i = 0; i < columnCount; i++ )
			{
				// The type byte is cast straight to EType; the DataTable conversion throws on any
				// type it does not map.
				columns[i].ColType = ( PSComValue.EType ) srcPacket.NextUInteger8();
				columns[i].Name = srcPacket.NextString();
			}
			// Then the rows
			for ( int row = 0; row < rowCount; row++ )
			{
				PSComValue[] values = new PSComValue[columnCount];
				for ( int i = 0; i < columnCount; i++ )
					values[i] = srcPacket.NextValue();
				// After the loop, rows holds exactly rowCount entries, which GetRow relies on when
				// it indexes rows by the cursor.
				rows.Add( values );
			}
		}

		/// <summary>
		/// Adds the rows of a text table (see PSComPacket) that starts at startIndex; its columns are strings.
		/// </summary>
		public bool Add( string text, int startIndex )
		{
			// Returns false and changes nothing when the text is null, startIndex lies past its
			// end, or the character at startIndex is not 'T'.
			if ( text == null || startIndex >= text.Length || text[startIndex] != 'T' )
				return false;
			// After the 'T', the first line holds the tab-separated column names and each further
			// line holds one row. For example, a tab between "id" and "name" on the first line and
			// a tab between "1" and "ab" on the second gives columns id and name and one row ("1",
			// "ab").
			string[] lines = text.Substring( startIndex + 1 ).Split( '\n' );
			string[] names = lines[0].Split( '\t' );
			encoding = false;
			columnCount = names.Length;
			columns = new SColumn[columnCount];
			for ( int i = 0; i < columnCount; i++ )
			{
				columns[i].Name = Unescape( names[i] );
				columns[i].ColType = PSComValue.EType.kString;
			}
			// A trailing newline leaves an empty last line, which becomes a row whose first field
			// is an empty string and whose other fields are null.
			for ( int line = 1; line < lines.Length; line++ )
			{
				string[] fields = lines[line].Split( '\t' );
				PSComValue[] values = new PSComValue[columnCount];
				for ( int i = 0; i < columnCount; i++ )
					values[i] = i < fields.Length ? new PSComString( Unescape( fields[i] ), false ) : new PSComString();
				rows.Add( values );
			}
			rowCount = rows.Count;
			return true;
		}

		static string Unescape( string field )
		{
			// Only text that contains a backslash goes through the regex: a backslash before t or
			// n gives a tab or a newline, a backslash before any other character gives that
			// character, and so a doubled backslash gives a single one.
			return field.IndexOf( '\\' ) < 0 ? field
				: System.Text.RegularExpressions.Regex.Replace( field, @"\\(.)", m => m.Groups[1].Value == "t" ? "\t" : m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value );
		}

		/// <summary>
		/// A field of a text table, escaped as PSComPacket describes.
		/// </summary>
		public static string Escape( string field )
		{
			// Backslashes are doubled first so that the backslashes added for tabs and newlines
			// are not doubled again; a null field is written as an empty one.
			return ( field ?? string.Empty ).Replace( "\\", "\\\\" ).Replace( "\t", "\\t" ).Replace( "\n", "\\n" );
		}

		public bool GetRow()
		{
			bool result = false;
			// Only a reading table has rows to step through; at the end GetRow returns false and
			// leaves the last row current.
			if ( !encoding && rowCount > currentRowCount )
			{
				tableData = rows[currentRowCount];
				currentRowCount++;
				result = true;
			}

			return result;
		}

		public void ResetRows()
		{
			// Only the cursor moves back; the current row stays as it was until the next GetRow.
			currentRowCount = 0;
		}

		/// <summary>
		/// Fills connection details from the first row's server, port and timeout columns.
		/// </summary>
		public void PopulateConnectionDetails( PSComClientConnectionDetails details )
		{
			// Resetting both before and after reading means the first row is read whatever the
			// cursor's position was, and the cursor is left at the start.
			ResetRows();
			if ( GetRow() )
			{
				string server = ColumnByName( "server" ).AsString();
				// An empty or null server keeps the server already in details, whereas port and
				// timeout are always overwritten.
				if ( !string.IsNullOrEmpty( server ) )
					details.Server = server;
				// The text must parse as an integer: a null or missing column reads as an empty
				// string, which makes Convert.ToInt32 throw FormatException.
				details.Port = Convert.ToInt32( ColumnByName( "port" ).AsString() );
				details.Timeout = Convert.ToInt32( ColumnByName( "timeout" ).AsString() );
			}
			ResetRows();
		}

		public int NumColumns
		{
			get { return columnCount; }
		}

		#region A database call's answer

		/// <summary>
		/// Built lazily by Tables; a caller can also assign a list holding several result sets.
		/// </summary>
		System.Collections.Generic.List<DataTable> tables;

		/// <summary>
		/// Every result set of the call; this table reads the first.
		/// </summary>
		public System.Collections.Generic.List<DataTable> Tables
		{
			// The first read builds a list holding this table converted to a DataTable. That copy
			// is made once, so rows added afterwards do not appear in it, and the conversion also
			// resets the row cursor.
			get { return tables ?? ( tables = new System.Collections.Generic.List<DataTable> { this } ); }
			set { tables = value; }
		}

		public int RecordsAffected { get; set; }

		public long LastIdentity { get; set; }

		public int FirstResult { get; set; }

		public string FirstErrorMessage { get; set; }

		public System.Collections.Generic.Dictionary<string, object> Outputs { get; set; }

		/// <summary>
		/// Reads a call's answer; true when it was read.
		/// </summary>
		public delegate bool Callback( System.Data.IDataReader reader );

		/// <summary>
		/// Lets a table be used where an int is expected, as its RecordsAffected value.
		/// </summary>
		public static implicit operator int( PSComTable psComTable )
		{
			return psComTable.RecordsAffected;
		}

		public System.Collections.Generic.IEnumerator<DataTable> GetEnumerator()
		{
			// Enumeration yields the result-set DataTables from Tables, not the rows; Rows and
			// GetRow give the rows.
			return Tables.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public System.Collections.Generic.List<PSComRow> Rows
		{
			get
			{
				// Builds a new list on each read that wraps the same value arrays the table holds,
				// and it neither uses nor moves the cursor.
				var result = new System.Collections.Generic.List<PSComRow>();
				foreach ( PSComValue[] values in rows )
					result.Add( new PSComRow( this, values ) );
				return result;
			}
		}

		/// <summary>
		/// Next, MoveNext and IDataReader.Read all perform the same step as GetRow.
		/// </summary>
		public bool Next()
		{
			return GetRow();
		}

		public bool MoveNext()
		{
			return GetRow();
		}

		public PSComValue Fields( string colName )
		{
			return ColumnByName( colName );
		}

		/// <summary>
		/// Returns the current row's value as its .NET type: DBNull for a null value, and an empty
		/// string for an index out of range once a row is current.
		/// </summary>
		public object GetValue( int index )
		{
			return ColumnByIndex( index ).Value;
		}

		/// <summary>
		/// Reads the list of this table's type again through the console's repopulate call.
		/// </summary>
		public System.ComponentModel.IBindingList DoDBTimedCall( Func<Type, System.Windows.Forms.Control, System.ComponentModel.IBindingList> repopulate )
		{
			// Passes this instance's runtime type and no control, so the returned list comes
			// entirely from the callback.
			return repopulate( GetType(), null );
		}

		public DataTable ToDataTable()
		{
			// Each call builds a new DataTable through the implicit conversion, whereas Data
			// returns the copy cached in Tables.
			return this;
		}

		/// <summary>
		/// The answer as one table.
		/// </summary>
		public DataTable Data
		{
			// Tables holds at least this table unless a caller has assigned an empty list, in
			// which case a fresh conversion is returned.
			get { return Tables.Count > 0 ? Tables[0] : this; }
		}

		/// <summary>
		/// The table a record read for saving belongs to, and the values set on it since.
		/// </summary>
		public string EntityName { get; set; }

		/// <summary>
		/// Keyed by column name with the dictionary's default, case-sensitive comparer, so setting
		/// the same name again replaces its value.
		/// </summary>
		readonly System.Collections.Generic.Dictionary<string, object> changedValues = new System.Collections.Generic.Dictionary<string, object>();

		public System.Collections.Generic.IDictionary<string, object> ChangedValues
		{
			get { return changedValues; }
		}

		public void SetValue( string colName, object value )
		{
			changedValues[colName] = value;
		}

		/// <summary>
		/// Copies the row's values onto the target's writable properties of the same names.
		/// </summary>
		public void SetPropertiesFromDataRow( object target, DataRow row )
		{
			if ( row == null )
				return;
			foreach ( DataColumn column in row.Table.Columns )
			{
				// A public instance property whose name matches exactly is preferred, and case is
				// ignored only when no such property exists.
				var property = target.GetType().GetProperty( column.ColumnName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance )
					?? target.GetType().GetProperty( column.ColumnName,
					System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.IgnoreCase );
				// Missing and read-only properties are skipped, as are DBNull fields, so those
				// properties keep their current values.
				if ( property == null || !property.CanWrite || row[column] is DBNull )
					continue;
				// A Nullable<int> property converts as int. Enums go through Enum.ToObject, so an
				// int 2 becomes the member whose value is 2. Values already of the property's type
				// are assigned as they are, and all others go through Convert.ChangeType, which
				// throws when no conversion exists.
				Type type = Nullable.GetUnderlyingType( property.PropertyType ) ?? property.PropertyType;
				property.SetValue( target, type.IsEnum ? Enum.ToObject( type, row[column] )
					: type.IsInstanceOfType( row[column] ) ? row[column] : Convert.ChangeType( row[column], type ), null );
			}
		}

		public static implicit operator DataRow( PSComTable psComTable )
		{
			// Converts the whole table to a DataTable first, so this costs a full copy, and
			// returns null when the table has no rows.
			return psComTable.FirstRow();
		}

		public DataRow FirstRow()
		{
			// Assigning this table to a DataTable runs the implicit conversion below, which also
			// resets the row cursor.
			DataTable table = this;
			return table.Rows.Count > 0 ? table.Rows[0] : null;
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		/// <summary>
		/// Releases nothing; the flag only stops the debug line from being written more than once.
		/// </summary>
		protected virtual void Dispose( bool disposing )
		{
			// Only dispose once!
			if ( !this._isDisposed )
			{
				System.Diagnostics.Debug.WriteLine( "Disposing PSComTable" );

				this._isDisposed = true;
			}
		}
		#endregion

		#region Casting operator
		public static implicit operator System.Data.DataTable( PSComTable psComTable )
		{
			// Builds a new DataTable in two passes: first columns typed from each column's
			// declared type, then every row read through the cursor, which is reset before and
			// after the pass.
			System.Data.DataTable dataTable = new DataTable();
			int columnCount, rowCount;

#region Set up the table parameters
			// Ahh - the joys of ACTUALLY having to know what is going on...
			for ( columnCount = 0; columnCount < psComTable.NumColumns; columnCount++ )
			{
				System.Data.DataColumn column;
				// kNone, kArray, kTable and any other unmapped type throw, so a single such column
				// makes the whole conversion fail. Both extended properties name the same .NET
				// type, and binary and boolean columns get neither.
				switch ( psComTable.ColTypeFromIndex( columnCount ) )
				{
				case PSComValue.EType.kInteger8: // sbyte
						column = new DataColumn( psComTable.ColNameFromIndex( columnCount ), typeof( sbyte ) );
						#region Add extended properties to the DataColumn to ensure consistency
						column.ExtendedProperties.Add( "UnconvertedType", typeof( sbyte ).FullName );
						column.ExtendedProperties.Add( "ConvertedType", typeof( sbyte ).FullName );
						#endregion

						dataTable.Columns.Add( column );
						break;

					case PSComValue.EType.kUInteger8: // byte
						column = new DataColumn( psComTable.ColNameFromIndex( columnCount ), typeof( byte ) );
						#region Add extended properties to the DataColumn to ensure consistency
						column.ExtendedProperties.Add( "UnconvertedType", typeof( byte ).FullName );
						column.ExtendedProperties.Add( "ConvertedType", typeof( byte ).FullName );
						#endregion

						dataTable.Columns.Add( column );
						break;

					case PSComValue.EType.kInteger16: // short
						column = new DataColumn( psComTable.ColNameFromIndex( columnCount ), typeof( short ) );
						#region Add extended properties to the DataColumn to ensure consistency
						column.ExtendedProperties.Add( "UnconvertedType", typeof( short ).FullName );
						column.ExtendedProperties.Add( "ConvertedType", typeof( short ).FullName );
						#endregion

						dataTable.Columns.Add( column );
						break;

					case PSComValue.EType.kUInteger16: // ushort
						column = new DataColumn( psComTable.ColNameFromIndex( columnCount ), typeof( ushort ) );
						#region Add extended properties to the DataColumn to ensure consistency
						column.ExtendedProperties.Add( "UnconvertedType", typeof( ushort ).FullName );
						column.ExtendedProperties.Add( "ConvertedType", typeof( ushort ).FullName );
						#endregion

						dataTable.Columns.Add( column );
						break;

					case PSComValue.EType.kInteger32: // int
						column = new DataColumn( psComTable.ColNameFromIndex( columnCount ), typeof( int ) );
						#region Add extended properties to the DataColumn to ensure consistency
						column.ExtendedProperties.Add( "UnconvertedType", typeof( int ).FullName );
						column.ExtendedProperties.Add( "ConvertedType", typeof( int ).FullName );
						#endregion

						dataTable.Columns.Add( column );
						break;

					case PSComValue.EType.kUInteger32: // uint
						column = new DataColumn( psComTable.ColNameFromIndex( columnCount ), typeof( uint ) );
						#region Add extended properties to the DataColumn to ensure consistency
						column.ExtendedProperties.Add( "UnconvertedType", typeof( uint ).FullName );
						column.ExtendedProperties.Add( "ConvertedType", typeof( uint ).FullName );
						#endregion

						dataTable.Columns.Add( column );
						break;

					case PSComValue.EType.kFloat: // float
						column = new DataColumn( psComTable.ColNameFromIndex( columnCount ), typeof( float ) );
						#region Add extended properties to the DataColumn to ensure consistency
						column.ExtendedProperties.Add( "UnconvertedType", typeof( float ).FullName );
						column.ExtendedProperties.Add( "ConvertedType", typeof( float ).FullName );
						#endregion

						dataTable.Columns.Add( column );
						break;

					case PSComValue.EType.kDouble: // double
						column = new DataColumn( psComTable.ColNameFromIndex( columnCount ), typeof( double ) );
						#region Add extended properties to the DataColumn to ensure consistency
						column.ExtendedProperties.Add( "UnconvertedType", typeof( double ).FullName );
						column.ExtendedProperties.Add( "ConvertedType", typeof( double ).FullName );
						#endregion

						dataTable.Columns.Add( column );
						break;

					case PSComValue.EType.kDateTime: // System.DateTime
						column = new DataColumn( psComTable.ColNameFromIndex( columnCount ), typeof( System.DateTime ) );
						#region Add extended properties to the DataColumn to ensure consistency
						column.ExtendedProperties.Add( "UnconvertedType", typeof( System.DateTime ).FullName );
						column.ExtendedProperties.Add( "ConvertedType", typeof( System.DateTime ).FullName );
						#endregion

						dataTable.Columns.Add( column );
						break;

					case PSComValue.EType.kBinary: // byte[]
						column = new DataColumn( psComTable.ColNameFromIndex( columnCount ), typeof( byte[] ) );
						dataTable.Columns.Add( column );
						break;

					case PSComValue.EType.kBoolean: // bool
						column = new DataColumn( psComTable.ColNameFromIndex( columnCount ), typeof( bool ) );
						dataTable.Columns.Add( column );
						break;

					case PSComValue.EType.kString: // string
						column = new DataColumn( psComTable.ColNameFromIndex( columnCount ), typeof( string ) );
						#region Add extended properties to the DataColumn to ensure consistency
						column.ExtendedProperties.Add( "UnconvertedType", typeof( string ).FullName );
						column.ExtendedProperties.Add( "ConvertedType", typeof( string ).FullName );
						#endregion

						dataTable.Columns.Add( column );
						break;

					default:
						throw new Exception( "Unexpected psValue type - " + psComTable.ColTypeFromIndex( columnCount ) );
				}
			}
#endregion

#region Populate the table
			psComTable.ResetRows();
			// Loops rowCount times rather than until GetRow returns false, so rows and rowCount
			// must agree.
			for ( rowCount = 0; rowCount < psComTable.rowCount; rowCount++ )
			{
				psComTable.GetRow();
				// Each row gets one slot per column, and each value is read by its column's
				// declared type, not by the value's own type.
				object[] tableRow = new object[dataTable.Columns.Count];
				for ( columnCount = 0; columnCount < psComTable.NumColumns; columnCount++ )
				{
					PSComValue psValue = psComTable.ColumnByIndex( columnCount );
					switch ( psComTable.ColTypeFromIndex( columnCount ) )
					{
						// AsInteger8 returns the byte stored in valUInt, and the sbyte cast
						// restores the sign, so -1, stored as 255, comes back as -1.
						case PSComValue.EType.kInteger8: // sbyte
							if ( psValue.IsNull() )
								tableRow[columnCount] = System.DBNull.Value;
							else
								tableRow[columnCount] = ( sbyte ) psValue.AsInteger8();
							break;

						case PSComValue.EType.kUInteger8: // byte
							if ( psValue.IsNull() )
								tableRow[columnCount] = System.DBNull.Value;
							else
								tableRow[columnCount] = psValue.AsInteger8();
							break;

						case PSComValue.EType.kInteger16: // short
							if ( psValue.IsNull() )
								tableRow[columnCount] = System.DBNull.Value;
							else
								tableRow[columnCount] = psValue.AsInteger16();
							break;

						case PSComValue.EType.kUInteger16: // ushort
							if ( psValue.IsNull() )
								tableRow[columnCount] = System.DBNull.Value;
							else
								tableRow[columnCount] = psValue.AsUInteger16();
							break;

						case PSComValue.EType.kInteger32: // int
							if ( psValue.IsNull() )
								tableRow[columnCount] = System.DBNull.Value;
							else
								tableRow[columnCount] = psValue.AsInteger32();
							break;

						case PSComValue.EType.kUInteger32: // uint
							if ( psValue.IsNull() )
								tableRow[columnCount] = System.DBNull.Value;
							else
								tableRow[columnCount] = psValue.AsUInteger32();
							break;

						case PSComValue.EType.kFloat: // float
							if ( psValue.IsNull() )
								tableRow[columnCount] = System.DBNull.Value;
							else
								tableRow[columnCount] = psValue.AsFloat();
							break;

						case PSComValue.EType.kDouble: // double
							if ( psValue.IsNull() )
								tableRow[columnCount] = System.DBNull.Value;
							else
								tableRow[columnCount] = psValue.AsDouble();
							break;

						case PSComValue.EType.kDateTime: // System.DateTime
							if ( psValue.IsNull() )
								tableRow[columnCount] = System.DBNull.Value;
							else
								tableRow[columnCount] = psValue.AsDateTime();

							break;

						case PSComValue.EType.kBinary: // byte[]
						case PSComValue.EType.kBoolean: // bool
							// Binary and boolean values go through Value, which already gives
							// DBNull for nulls and otherwise a byte array or a bool.
							tableRow[columnCount] = psValue.Value;
							break;

						case PSComValue.EType.kString: // string
							if ( psValue.IsNull() )
								tableRow[columnCount] = System.DBNull.Value;
							else
								tableRow[columnCount] = psValue.AsString();
							break;

						default:
							throw new Exception( "Unexpected psValue type - " + psComTable.ColTypeFromIndex( columnCount ) );
					}
				}

				dataTable.Rows.Add( tableRow );
			}
			// Leaves the cursor at the start even though the current row's values stay until the
			// next GetRow, so callers stepping through rows must not rely on the cursor's position
			// after a conversion.
			psComTable.ResetRows();
#endregion
		return dataTable;
		}
#endregion
		#region IDataReader Members

		int System.Data.IDataReader.Depth
		{
			// Depth, RecordsAffected, NextResult and GetSchemaTable throw NotSupportedException
			// when reached through IDataReader; the class's public RecordsAffected property is
			// separate from the one here.
			get { throw new NotSupportedException(); }
		}

		bool System.Data.IDataReader.IsClosed
		{
			get { return !dataReaderOpened; }
		}

		int System.Data.IDataReader.RecordsAffected
		{
			get { throw new NotSupportedException(); }
		}

		void System.Data.IDataReader.Close()
		{
			// Close only changes what IsClosed reports; Read keeps stepping through rows
			// afterwards.
			dataReaderOpened = false;
		}

		bool System.Data.IDataReader.NextResult()
		{
			throw new NotSupportedException();
		}

		bool System.Data.IDataReader.Read()
		{
			return GetRow();
		}

		System.Data.DataTable System.Data.IDataReader.GetSchemaTable()
		{
			throw new NotSupportedException();
		}

		#endregion

		#region IDataRecord Members

		int System.Data.IDataRecord.FieldCount
		{
			get { return this.NumColumns; }
		}

		object System.Data.IDataRecord.this[string name]
		{
			// Both indexers return the PSComValue object itself rather than its .NET value;
			// GetValue returns the converted value.
			get { return this.ColumnByName( name ); }
		}

		object System.Data.IDataRecord.this[int index]
		{
			get { return this.ColumnByIndex( index ); }
		}

		bool System.Data.IDataRecord.GetBoolean( int index )
		{
			// Reads the first raw byte, which PSComBoolean stores as 1 or 0; a null value has no
			// raw data, so this throws NullReferenceException.
			return this.ColumnByIndex( index ).AsBinary()[0] != 0;
		}

		byte System.Data.IDataRecord.GetByte( int index )
		{
			// Returns the first raw byte of the value, whatever the value's type.
			return this.ColumnByIndex( index ).AsBinary()[0];
		}

		long System.Data.IDataRecord.GetBytes( int index, long fieldOffset, byte[] buffer, int bufferOffset, int length )
		{
			throw new NotSupportedException();
		}

		char System.Data.IDataRecord.GetChar( int index )
		{
			throw new NotSupportedException();
		}

		long System.Data.IDataRecord.GetChars( int index, long fieldOffset, char[] buffer, int bufferOffset, int length )
		{
			throw new NotSupportedException();
		}

		IDataReader System.Data.IDataRecord.GetData( int index )
		{
			throw new NotSupportedException();
		}

		string System.Data.IDataRecord.GetDataTypeName( int index )
		{
			// Returns the enum member's name for the value's own type, such as "kInteger32".
			return this.ColumnByIndex( index ).GetValueType().ToString();
		}

		DateTime System.Data.IDataRecord.GetDateTime( int index )
		{
			return this.ColumnByIndex( index ).AsDateTime();
		}

		decimal System.Data.IDataRecord.GetDecimal( int index )
		{
			throw new NotSupportedException();
		}

		double System.Data.IDataRecord.GetDouble( int index )
		{
			return this.ColumnByIndex( index ).AsDouble();
		}

		Type System.Data.IDataRecord.GetFieldType( int index )
		{
			// Decided by the current row's value rather than the column's declared type. Binary,
			// boolean, array, table and kNone values throw, and so does an index out of range,
			// because its default value is kNone.
			PSComValue cv = this.ColumnByIndex( index );
			Type result;
			switch ( cv.GetValueType() )
			{
				case PSComValue.EType.kInteger8: // sbyte
					result = typeof( SByte );
					break;

				case PSComValue.EType.kUInteger8: // byte
					result = typeof( Byte );
					break;

				case PSComValue.EType.kInteger16: // short
					result = typeof( Int16 );
					break;

				case PSComValue.EType.kUInteger16: // ushort
					result = typeof( UInt16 );
					break;

				case PSComValue.EType.kInteger32: // int
					result = typeof( Int32 );
					break;

				case PSComValue.EType.kUInteger32: // uint
					result = typeof( UInt32 );
					break;

				case PSComValue.EType.kFloat: // float
					result = typeof( float );
					break;

				case PSComValue.EType.kDouble: // double
					result = typeof( double );
					break;

				case PSComValue.EType.kDateTime: // System.DateTime
					result = typeof( System.DateTime );
					break;

				case PSComValue.EType.kString: // string
					result = typeof( string );
					break;

				default:
					throw new Exception( "Unexpected psValue type - " + cv.GetValueType() );
			}
			return result;
		}

		float System.Data.IDataRecord.GetFloat( int index )
		{
			return (float)this.ColumnByIndex( index ).AsFloat();
		}

		System.Guid System.Data.IDataRecord.GetGuid( int index )
		{
			throw new NotSupportedException();
		}

		short System.Data.IDataRecord.GetInt16( int index )
		{
			return this.ColumnByIndex( index ).AsInteger16();
		}

		int System.Data.IDataRecord.GetInt32( int index )
		{
			return this.ColumnByIndex( index ).AsInteger32();
		}

		long System.Data.IDataRecord.GetInt64( int index )
		{
			// Widens the 32-bit value, since PSComValue holds no 64-bit integer.
			return this.ColumnByIndex( index ).AsInteger32();
		}

		string System.Data.IDataRecord.GetName( int index )
		{
			return this.ColNameFromIndex( index );
		}

		int System.Data.IDataRecord.GetOrdinal( string name )
		{
			// Returns -1 for a missing name instead of throwing.
			return this.ColIndexFromName( name );
		}

		string System.Data.IDataRecord.GetString( int index )
		{
			return this.ColumnByIndex( index ).AsString();
		}

		object System.Data.IDataRecord.GetValue( int index )
		{
			return this.ColumnByIndex( index ).Value;
		}

		int System.Data.IDataRecord.GetValues( object[] values )
		{
			// Fills as many slots as both the array and the table have and returns that count, so
			// a 2-slot array on a 5-column table gets columns 0 and 1 and the call returns 2. A
			// null array is left alone and the call returns the column count.
			if ( values != null )
			{
				for ( int i = 0; i < values.Length && i < this.NumColumns; i++ )
				{
					values[i] = this.ColumnByIndex( i ).Value;
				}
				return Math.Min( values.Length, this.NumColumns );
			}
			else
			{
				return this.NumColumns;
			}
		}

		bool System.Data.IDataRecord.IsDBNull( int index )
		{
			// True only when the value carries the null flag; an index out of range yields a
			// default value, which is not null.
			return this.ColumnByIndex( index ).IsNull();
		}

		#endregion
	}

	/// <summary>
	/// A row of a PSComTable.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible( true )]
	public class PSComRow
	{
		/// <summary>
		/// The table supplies column names for the string indexer, and the values array is the
		/// table's own array, passed in by Rows.
		/// </summary>
		readonly PSComTable table;
		readonly PSComValue[] values;

		public PSComRow( PSComTable table, PSComValue[] values )
		{
			this.table = table;
			this.values = values;
		}

		public PSComValue this[int index]
		{
			get { return values[index]; }
		}

		public PSComValue this[string colName]
		{
			get
			{
				// Unlike PSComTable.ColumnByName, a missing column throws PSComTableException
				// here.
				int index = table.ColIndexFromName( colName );
				if ( index < 0 )
					throw new PSComTableException( colName );
				return values[index];
			}
		}

		/// <summary>
		/// These typed getters read the value's stored field without checking its type or its null
		/// flag.
		/// </summary>
		public int GetInt32( int index ) { return values[index].AsInteger32(); }
		public string GetString( int index ) { return values[index].AsString(); }
		public byte[] GetBytes( int index ) { return values[index].AsBinary(); }

		/// <summary>
		/// The row as a row of a table with its table's columns.
		/// </summary>
		public static implicit operator DataRow( PSComRow row )
		{
			// Each call makes a new DataTable with object-typed columns named from the table, adds
			// the row to it and returns that row.
			DataTable dataTable = new DataTable();
			for ( int i = 0; i < row.values.Length; i++ )
				dataTable.Columns.Add( row.table.ColNameFromIndex( i ), typeof( object ) );
			// Value already gives DBNull for null values; the ?? also turns a null .NET result,
			// such as a string value built from null, into DBNull.
			return dataTable.Rows.Add( Array.ConvertAll( row.values, v => v.Value ?? DBNull.Value ) );
		}
	}
}
