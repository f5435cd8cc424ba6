/*
 * A ToggleGroup subclass that adds no members or behavior.
 */
using UnityEngine.UI;

public class UIToggleGroup : ToggleGroup
{
}
