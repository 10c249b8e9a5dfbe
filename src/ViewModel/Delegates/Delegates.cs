/*
 * Declares VoidVoid, a delegate that takes no arguments and returns nothing.
 */
namespace AlteNex.ViewModel.Delegates
{
    public delegate void VoidVoid();
}
