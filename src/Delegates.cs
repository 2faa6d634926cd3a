/*
 * Declares a parameterless callback delegate type that returns nothing.
 */
namespace Delegates
{
	public delegate void Callback();
}
