// Stand-in for UniRx's UniRx.Operators and UniRx.InternalUtil namespaces: the scripts only import them.
namespace UniRx.Operators { internal static class Placeholder { } }
namespace UniRx.InternalUtil { internal static class Placeholder { } }
