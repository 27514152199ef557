// Stand-in for the Google Play Games plugin, written from this project's callers: only the namespaces GPGSEventListener imports.
namespace GooglePlayGames { static class Placeholder {} }
namespace GooglePlayGames.BasicApi { static class Placeholder {} }
namespace GooglePlayGames.BasicApi.Events { static class Placeholder {} }
