// Game_624_KeyboardAccessibility imports this namespace and uses nothing from it; the namespace
// only has to exist for that `using` to compile.
namespace IgniteAccessibilityOptions.KeyboardAccessibility
{
}
