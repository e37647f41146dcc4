/*
 * Walks the root directory given first and logs each file found through a file logger built from
 * the next two arguments.
 */
using Melvivel.FileExplorer.Library;

namespace Melvivel.FileExplorer.Example
{
	public class Program
	{
		// Usage: <root directory> <log file> <file separator> [--children]
		public static void Main(string[] args)
		{
			FileLoggerController FileLogger = new FileLoggerController(args[1], args[2]);
			Controller Explorer = new Controller(args[0], FileLogger.FileLogger);
			Explorer.ExploreRoot(args.Length > 3 && args[3] == "--children");
		}
	}
}
