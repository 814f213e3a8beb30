// Stands in for the engine namespaces UnityEngine.SocialPlatforms, UnityEngine.Rendering and
// UnityEngine.Networking: src/ has usings of them but uses none of their types, so each is declared empty.
namespace UnityEngine.SocialPlatforms { }
namespace UnityEngine.Rendering { }
namespace UnityEngine.Networking { }
