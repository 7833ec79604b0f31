/// <summary>
/// A component whose object a Recycler shelves for reuse instead of destroying it.
/// </summary>
public interface IRecyclable
{
	/// <summary>
	/// The pool bucket the object is shelved in.
	/// </summary>
	string recycler_identity { get; }

	/// <summary>
	/// Resets the component for its next use.
	/// </summary>
	void recycle();
}
