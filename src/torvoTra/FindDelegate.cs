/*
 * Parameterless void delegate type; invoking a combined instance runs each attached handler in
 * order, with no arguments.
 */
namespace DaldaTra.Controls.torvoTra
{
	public delegate void FindDelegate();
}
