// Stand-in for the ManagedSteam wrapper of the Steam client: the delegate type of its callback events.
namespace ManagedSteam
{
	/// <summary>Handler of one Steam answer.</summary>
	public delegate void CallbackEvent<T>(T value);
}
