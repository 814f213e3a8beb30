// The scenes the code loads, built in code as the engine's editor would have made them.
using UnityEngine;

static partial class Scenes
{
    public static void Register()
    {
        SetUpLayers();
        Host.Register(0, MainMenu);
        Host.Register(1, AdventureMap);
        Host.Register(2, Battle);
        Host.Register(3, TrophyRoom);
    }

    /// <summary>Layer names as the project's settings have them.</summary>
    static void SetUpLayers()
    {
        foreach (var l in new[] { "Enemy", "Player", "Wall", "Bullet", "Weapon", "Mercenary", "NPC", "CompleteDoor" }) Host.Layer(l);
    }
}
