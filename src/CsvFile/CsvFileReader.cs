using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace CsvFile
{
	/// <summary>
	/// What ReadRow gives for an empty line.
	/// </summary>
	public enum EmptyLineBehavior
	{
		/// <summary>
		/// A row with no columns.
		/// </summary>
		NoColumns,
	}

	/// <summary>
	/// Reads CSV rows from a stream (UTF-8, with or without BOM). A quoted column may hold
	/// delimiters, line breaks and doubled quotes; the reader owns and disposes the stream.
	/// </summary>
	public class CsvFileReader : CsvFileCommon, IDisposable
	{
		StreamReader reader;

		public CsvFileReader(Stream stream, EmptyLineBehavior emptyLineBehavior = EmptyLineBehavior.NoColumns)
		{
			reader = new StreamReader(stream, Encoding.UTF8, true);
		}

		/// <summary>
		/// Fills columns with the next row, replacing what it held. False at the end of the stream.
		/// </summary>
		public bool ReadRow(List<string> columns)
		{
			columns.Clear();

			string line = reader.ReadLine();
			if (line == null)
			{
				return false;
			}
			if (line.Length == 0)
			{
				return true;
			}

			StringBuilder column = new StringBuilder();
			bool quoted = false;
			int pos = 0;
			while (true)
			{
				if (pos == line.Length)
				{
					if (quoted)
					{
						// A line break inside quotes belongs to the column.
						line = reader.ReadLine();
						if (line == null)
						{
							break;
						}
						column.Append('\n');
						pos = 0;
						continue;
					}
					break;
				}

				char c = line[pos++];
				if (quoted)
				{
					if (c == Quote)
					{
						if (pos < line.Length && line[pos] == Quote)
						{
							column.Append(Quote);
							pos++;
						}
						else
						{
							quoted = false;
						}
					}
					else
					{
						column.Append(c);
					}
				}
				else if (c == Quote && column.Length == 0)
				{
					quoted = true;
				}
				else if (c == Delimiter)
				{
					columns.Add(column.ToString());
					column.Clear();
				}
				else
				{
					column.Append(c);
				}
			}
			columns.Add(column.ToString());
			return true;
		}

		public void Dispose()
		{
			reader.Dispose();
		}
	}
}
