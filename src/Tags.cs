// Auto generated at 24/11/2015 15:48:26
public sealed class Tags {

    /// <summary>
    /// The first seven values repeat Unity's built-in tag names.
    /// </summary>
    public const string Untagged = "Untagged";
    public const string Respawn = "Respawn";
    public const string Finish = "Finish";
    public const string EditorOnly = "EditorOnly";
    public const string MainCamera = "MainCamera";
    public const string Player = "Player";
    public const string GameController = "GameController";
	/// <summary>
	/// GameplayUI passes JoystickLeft, JoystickRight, ThrowButton and PlayerHealthSlider to Find
	/// when locating its controls.
	/// </summary>
	public const string JoystickLeft = "JoystickLeft";
	public const string JoystickRight = "JoystickRight";
	public const string WeaponToggle = "WeaponToggle";
	public const string ThrowButton = "ThrowButton";
	public const string PlayerHealthSlider = "PlayerHealthSlider";

	/// <summary>
	/// The private constructor stops instances, so the class only holds constants.
	/// </summary>
	private Tags() { }

}
