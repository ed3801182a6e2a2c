/*
 * Declares a delegate type for events that pass no arguments and return nothing.
 */
namespace FenriVo
{
	public delegate void EmptyEventHandler();
}
