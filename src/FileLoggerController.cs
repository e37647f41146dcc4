/*
 * Writes a CSV log with one quoted row per file passed to FileLogger, whose signature fits
 * Controller.Logger. The constructor empties the log file and writes six fixed header columns.
 * DirectoryName_n and FilePart_n columns are added when a file has more directory levels or name
 * parts than any earlier file. Adding a column rewrites the whole file, extending the header and
 * padding every earlier row so rows stay aligned. ColumnDictionary maps header names to positions,
 * and ColumnID holds the highest position.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Melvivel.FileExplorer.Library
{
	public class FileLoggerController
	{
		public FileLoggerController(string FullFileNameForLog, string FileSeparator)
		{
			this.FullFileNameForLog = FullFileNameForLog;
			this.RowID = 0;
			this.ColumnID = 0;
			this.ColumnDictionary = new Dictionary<string, Column>();
			this.FileSeparator = FileSeparator;
			// Creates or truncates the log, and disposing the stream releases the file before the
			// header rewrites.
			using (File.Create(FullFileNameForLog)) { }
			CreateBaseColumns();
		}

		private string FullFileNameForLog;
		private int RowID;
		private int ColumnID;
		private Dictionary<string, Column> ColumnDictionary;
		private bool IsInitialColumn = true;
		private string separator = ",";
		private string FileSeparator;
		private int LastStaticColumnID;

		private void CreateBaseColumns()
		{
			AddToColumnDictionary("ID");
			AddToColumnDictionary("FullFileName");
			AddToColumnDictionary("FileName");
			AddToColumnDictionary("Extension");
			AddToColumnDictionary("LastWriteTime");
			AddToColumnDictionary("CreationTime");
			// The six fixed columns end here, and FileLogger fills later positions from the split
			// values.
			LastStaticColumnID = ColumnID;
		}

		private void AddToColumnDictionary(string Name)
		{
			ColumnID++;
			ColumnDictionary.Add(Name,
				new Column
				{
					Name = Name,
					Number = ColumnID
				});
			AddColumnToFile(Name);
		}

		private void AddColumnToFile(string ColumnName)
		{
			string[] RowList = File.ReadAllLines(FullFileNameForLog);

			// The first header goes in alone, unquoted and without a leading separator.
			if (RowList.Length == 0)
			{
				RowList = new string[] { ColumnName };
			}
			else
			{
				for (int i = 0; i < RowList.Length; i++)
				{
					string Word = "";
					// Only the header row gets the name, and data rows get an empty quoted cell.
					if (i == 0)
					{
						Word += ColumnName;
					}

					RowList[i] += string.Format("{0}\"{1}\"", separator, Word);
				}
			}

			File.WriteAllLines(FullFileNameForLog, RowList);
		}

		public void FileLogger(string FullFileName)
		{
			RowID++;

			string FileName = Path.GetFileNameWithoutExtension(FullFileName);
			string Extension = Path.GetExtension(FullFileName);
			string LastWriteTime = File.GetLastWriteTime(FullFileName).ToString("yyyy-MM-ddTHH:mm:ss");
			string CreationTime = File.GetCreationTime(FullFileName).ToString("yyyy-MM-ddTHH:mm:ss");

			Dictionary<int, string> splitted = new Dictionary<int, string>();

			SplitPath(FullFileName, splitted);
			SplitFile(FileName, splitted);

			string remainingColumns = "";

			// Cells are emitted in position order, so with dynamic columns 7 to 9 and no value at
			// 9, the row ends with an empty cell.
			for (int i = LastStaticColumnID + 1; i <= ColumnID; i++)
			{
				string Value = "";
				if (splitted.ContainsKey(i))
				{
					Value = splitted[i];
				}
				remainingColumns += separator + "\"" + Value + "\"";
			}

			string RowLog = string.Format("\"{0}\"{1}\"{2}\"{3}\"{4}\"{5}\"{6}\"{7}\"{8}\"{9}\"{10}\"{11}{12}",
				RowID, separator,
				FullFileName, separator,
				FileName, separator,
				Extension, separator,
				LastWriteTime, separator,
				CreationTime,
				remainingColumns,
				Environment.NewLine);
			File.AppendAllText(FullFileNameForLog, RowLog);
		}

		private void SplitPath(string FullFileName, Dictionary<int, string> result)
		{
			int DirectoryNumber = 1;
			// Each segment of the path, split on the platform separator, fills DirectoryName_1, _2
			// and so on. A new depth adds its column before this row is built.
			foreach (string DirectoryName in Directory.GetParent(FullFileName).FullName.Split(Path.DirectorySeparatorChar))
			{
				string ColumnName = string.Format("DirectoryName_{0}", DirectoryNumber);

				if (!ColumnDictionary.ContainsKey(ColumnName))
				{
					AddToColumnDictionary(ColumnName);
				}
				result.Add(ColumnDictionary[ColumnName].Number,DirectoryName);
				DirectoryNumber++;
			}
		}

		private void SplitFile(string FileName, Dictionary<int, string> result)
		{
			int PartNumber = 1;
			// Empty parts are kept, so with separator "_" the name "a__b" gives parts "a", "" and
			// "b".
			foreach (string FileSpecifier in FileName.Split(new string[] { FileSeparator }, StringSplitOptions.None))
			{
				string ColumnName = string.Format("FilePart_{0}", PartNumber);

				if (!ColumnDictionary.ContainsKey(ColumnName))
				{
					AddToColumnDictionary(ColumnName);
				}
				result.Add(ColumnDictionary[ColumnName].Number, FileSpecifier);
				PartNumber++;
			}
		}
	}
}
