/*
 * Declares a parameterless void callback, so any data a handler needs must come from its own
 * context.
 */
namespace DaldaTra.Controls.torvoTra
{
    public delegate void CopySpecialDelegate();
}
