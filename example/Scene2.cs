// Scene 2, the battle: written by another developer; empty until then.
static partial class Scenes { static void Battle() { } }
