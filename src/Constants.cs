/// <summary>
/// Theme enumeration.
/// </summary>
public enum Theme
{
	/// <summary>
	/// None.
	/// </summary>
	None,
	/// <summary>
	/// Default.
	/// </summary>
	Default,
	/// <summary>
	/// Simple.
	/// </summary>
	Simple,
	/// <summary>
	/// Fire.
	/// </summary>
	Fire,
	/// <summary>
	/// Space.
	/// </summary>
	Space,
	/// <summary>
	/// Flower.
	/// </summary>
	Flower
}
/// <summary>
/// Position enumeration.
/// </summary>
public enum Position
{
	/// <summary>
	/// None.
	/// </summary>
	None,
	/// <summary>
	/// Before.
	/// </summary>
	Before,
	/// <summary>
	/// Into.
	/// </summary>
	Into,
	/// <summary>
	/// After.
	/// </summary>
	After
}
/// <summary>
/// Edition enumeration.
/// </summary>
public enum Edition
{
	/// <summary>
	/// Trial edition.
	/// </summary>
	Trial,
	/// <summary>
	/// Standard edition.
	/// </summary>
	Standard,
	/// <summary>
	/// Professional edition.
	/// </summary>
	Professional
}
