/*
 * Tests Controller by building a fresh temporary tree of three files at three depths for each
 * test, walking it flat or recursively, and checking which full paths reach the logging callback
 * and how FileLoggerController lays out its CSV. Dispose deletes the whole tree recursively
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Melvivel.FileExplorer.Library;
using Xunit;

namespace Melvivel.FileExplorer.Tests
{
	public class ControllerTests : IDisposable
	{
		/// <summary>
		/// The GUID-named folder keeps concurrent test instances from sharing files.
		/// </summary>
		private string BaseDirectory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		private string RootFile, SubFile, DeepFile;

		public ControllerTests()
		{
			RootFile = Path.Combine(BaseDirectory, "root", "2024_report.txt");
			SubFile = Path.Combine(BaseDirectory, "root", "sub", "2024_report_final.txt");
			DeepFile = Path.Combine(BaseDirectory, "root", "sub", "deep", "notes.md");
			foreach (string FullFileName in new[] { RootFile, SubFile, DeepFile })
			{
				Directory.CreateDirectory(Path.GetDirectoryName(FullFileName));
				File.WriteAllText(FullFileName, "");
			}
		}

		public void Dispose()
		{
			Directory.Delete(BaseDirectory, true);
		}

		/// <summary>
		/// Passing List.Add as the callback collects the logged paths in walk order.
		/// </summary>
		private List<string> Explore(bool ExplorerChilds)
		{
			List<string> Logged = new List<string>();
			new Controller(Path.Combine(BaseDirectory, "root"), Logged.Add).ExploreRoot(ExplorerChilds);
			return Logged;
		}

		[Fact]
		public void FlatWalkLogsOnlyTheRootFiles()
		{
			Assert.Equal(new[] { RootFile }, Explore(false));
		}

		[Fact]
		public void RecursiveWalkLogsFilesAtEveryDepthAndSkipsUnreadableFolders()
		{
			string Locked = Directory.CreateDirectory(Path.Combine(BaseDirectory, "root", "locked")).FullName;
			// Clearing every permission makes this folder unlistable, which is only supported on
			// Unix-like systems.
			File.SetUnixFileMode(Locked, UnixFileMode.None);
			List<string> Logged = Explore(true);
			// Permissions are restored so Dispose can delete the folder.
			File.SetUnixFileMode(Locked, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
			// The walk order is checked too: root file, then sub, then deep.
			Assert.Equal(new[] { RootFile, SubFile, DeepFile }, Logged);
		}

		[Fact]
		public void FileLoggerWritesOneRowPerFileAndPadsColumns()
		{
			string Log = Path.Combine(BaseDirectory, "log.csv");
			FileLoggerController FileLogger = new FileLoggerController(Log, "_");
			new Controller(Path.Combine(BaseDirectory, "root"), FileLogger.FileLogger).ExploreRoot(true);

			string[] Lines = File.ReadAllLines(Log);
			Assert.StartsWith("ID,\"FullFileName\",\"FileName\",\"Extension\",\"LastWriteTime\",\"CreationTime\",", Lines[0]);
			string[] Header = Lines[0].Replace("\"", "").Split(',');
			// One header row plus one row per file.
			Assert.Equal(4, Lines.Length);
			// Equal cell counts show shorter rows are padded with empty cells.
			Assert.All(Lines, Line => Assert.Equal(Header.Length, Line.Split(',').Length));
			List<Dictionary<string, string>> Rows = Lines.Skip(1)
				.Select(Line => Header.Zip(Line.Split(','), (Name, Cell) => (Name, Cell.Trim('"'))).ToDictionary(p => p.Item1, p => p.Item2))
				.ToList();

			string[] SubFolders = Path.GetDirectoryName(SubFile).Split(Path.DirectorySeparatorChar);
			Dictionary<string, string> Sub = Rows[1];
			// With separator "_", "2024_report_final" splits into three FilePart columns, and IDs
			// count from 1.
			Assert.Equal(new[] { "2", SubFile, "2024_report_final", ".txt", "2024", "report", "final" },
				new[] { "ID", "FullFileName", "FileName", "Extension", "FilePart_1", "FilePart_2", "FilePart_3" }.Select(Name => Sub[Name]));
			Assert.Equal(SubFolders, SubFolders.Select((Folder, i) => Sub["DirectoryName_" + (i + 1)]));

			// The root file name has two parts, and its directory is one level shallower.
			Assert.Equal("", Rows[0]["FilePart_3"]);
			Assert.Equal("", Rows[0]["DirectoryName_" + SubFolders.Length]);
			// A name without the separator fills only FilePart_1.
			Assert.Equal(new[] { "notes", ".md", "", "" },
				new[] { "FileName", "Extension", "FilePart_2", "FilePart_3" }.Select(Name => Rows[2][Name]));
		}
	}
}
