// Stand-in for the Firebase core SDK (Firebase), its task extension (Firebase.Extensions) and its editor helper
// (Firebase.Unity.Editor): the default app, the dependency check that answers Available at once,
// ContinueWithOnMainThread, which runs the continuation on the main loop, and SetEditorDatabaseUrl, which has nothing
// to set here (every database URL maps to the one in-process database, see Database.cs).
using System;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available }

    public sealed class FirebaseApp
    {
        static readonly FirebaseApp defaultInstance = new FirebaseApp();

        FirebaseApp() { }

        public static FirebaseApp DefaultInstance { get { return defaultInstance; } }

        /// <summary>Already completed, so a ContinueWith runs on the caller's scheduler (the main loop).</summary>
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}

namespace Firebase.Extensions
{
    public static class TaskExtension
    {
        public static Task ContinueWithOnMainThread<T>(this Task<T> task, Action<Task<T>> continuation)
        {
            return task.ContinueWith(continuation, UnityEngine.StandIn.Engine.MainScheduler);
        }
    }
}

namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        /// <summary>Every URL names the same in-process database, so there is nothing to record.</summary>
        public static void SetEditorDatabaseUrl(this FirebaseApp app, string url) { }
    }
}
