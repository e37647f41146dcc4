/*
 * Holds a log column's header name and its one-based position.
 */
namespace Melvivel.FileExplorer.Library
{
	public class Column
	{
		public string Name;
		public int Number;
	}
}
