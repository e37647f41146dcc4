/*
 * Walks a directory tree and hands each file's full path to a caller-supplied Logger callback.
 * ExploreRoot either logs only the root's files or recurses depth-first, logging a directory's
 * files before visiting its subdirectories. A subdirectory whose walk throws
 * UnauthorizedAccessException is skipped.
 */
using System;
using System.IO;

namespace Melvivel.FileExplorer.Library
{
	public class Controller
	{
		private string RootDirectory;
		private Logger logger;

		public Controller(string RootDirectory, Logger logger)
		{
			this.RootDirectory = RootDirectory;
			this.logger = logger;
		}

		public void ExploreRoot(bool ExplorerChilds)
		{
			if (ExplorerChilds)
			{
				ExploreChildren(RootDirectory);
			}
			else
			{
				ExploreDirectory(RootDirectory);
			}
		}

		public void ExploreChildren(string ParentDirectory)
		{
			ExploreDirectory(ParentDirectory);

			foreach (string Child in Directory.GetDirectories(ParentDirectory))
			{
				try
				{
					ExploreChildren(Child);
				}
				catch (UnauthorizedAccessException)
				{
				}
			}
		}

		public void ExploreDirectory(string FullDirectoryName)
		{
			foreach (string FullFileName in Directory.GetFiles(FullDirectoryName))
			{
				logger(FullFileName);
			}
		}

		public delegate void Logger(string FullFileName);
	}
}
