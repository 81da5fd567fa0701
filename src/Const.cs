/// <summary>
/// The game's constants, in one shared instance.
/// </summary>
public class Const
{
    public static readonly Const Instance = new Const();

    /// <summary>
    /// The Android agent class that the game calls through JNI.
    /// </summary>
    public string JAVA_CLASS = "com.game.agent.Agent";
}
