// Stand-ins for the analytics, Facebook and share SDKs (services that are not rebuilt):
// GameAnalyticsSDK.GameAnalytics, Facebook.Unity.FB and NativeShare each write what they were told.
using System;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void Initialize() => Console.WriteLine("[analytics] initialised");

        public static void NewProgressionEvent(Enum progressionStatus, string progression01) =>
            Console.WriteLine($"[analytics] {progressionStatus} {progression01}");

        public static void NewProgressionEvent(Enum progressionStatus, string progression01, string progression02) =>
            Console.WriteLine($"[analytics] {progressionStatus} {progression01} {progression02}");
    }
}

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public static class FB
    {
        public static bool IsInitialized { get; internal set; }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            Console.WriteLine("[facebook] initialised");
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() => Console.WriteLine("[facebook] app activated");
    }
}

public class NativeShare
{
    private string _text, _title, _file;

    public void SetText(string text) => _text = text;

    public void SetTitle(string title) => _title = title;

    public void AddFile(string filePath) => _file = filePath;

    public void Share() => Console.WriteLine($"[share] {_title}: {_text} [{_file}]");
}
