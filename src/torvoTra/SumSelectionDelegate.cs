/*
 * Declares a no-argument callback whose handlers cannot return a value to the code that invokes
 * it.
 */
namespace DaldaTra.Controls.torvoTra
{
    public delegate void SumSelectionDelegate();
}
