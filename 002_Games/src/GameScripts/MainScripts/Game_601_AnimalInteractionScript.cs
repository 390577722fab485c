/// <summary>
/// Game 601's animals behave as game 598's: a tap toggles a looping wiggle, and the controller ends a
/// running wiggle with ResetRotation.
/// </summary>
public class Game_601_AnimalInteractionScript : Game_598_AnimalInteraction
{
}
