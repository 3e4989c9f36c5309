// Stand-in for the Firebase, Firebase.Messaging, TouchScript.Gestures(.TransformGestures) and GameCanvasNamespace namespaces: the scripts only import them.
namespace Firebase { internal static class Placeholder { } }
namespace Firebase.Messaging { internal static class Placeholder { } }
namespace TouchScript.Gestures { internal static class Placeholder { } }
namespace TouchScript.Gestures.TransformGestures { internal static class Placeholder { } }
namespace GameCanvasNamespace { internal static class Placeholder { } }
