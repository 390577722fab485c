/// <summary>
/// Keyboard navigation for game 558; the cards rewire its neighbour links as they are laid out.
/// </summary>
public class Game_558_KeyboardAccessibility : KeyboardAccessibilityManagerGenericScript
{
}
