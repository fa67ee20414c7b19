/// <summary>
/// The lion's state shared between the player, its controller, the canvas and the animals.
/// </summary>
public static class StaticVariables
{
	public static bool isAlive;
	public static bool isTired;
	public static bool isRunning;
}
