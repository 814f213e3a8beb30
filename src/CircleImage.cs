using UnityEngine.UI;

/// <summary>
/// A UI image used for the round rune icons; RunePageItem sets its sprite.
/// </summary>
public class CircleImage : Image
{
}
