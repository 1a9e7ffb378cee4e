/*
 * Declares a callback type that takes no arguments and returns nothing, so subscribers receive no
 * event data.
 */
namespace DaldaTra.Controls.sbTreeView
{
	public delegate void DoubleClickDelegate();
}
