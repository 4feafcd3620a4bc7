// Stand-in for the Xam.Plugins.Share package (Plugin.Share), which NuGet does not serve: the
// phone's clipboard, kept in memory so that the stand-in phone and the tests can read it back.
using System.Threading.Tasks;
using Plugin.Share.Abstractions;

namespace Plugin.Share.Abstractions
{
    public class ShareClipboard
    {
        public bool SupportsClipboard => true;

        public string ClipboardText { get; private set; }

        public Task<bool> SetClipboardText(string text)
        {
            ClipboardText = text;
            return Task.FromResult(true);
        }
    }
}

namespace Plugin.Share
{
    public static class CrossShare
    {
        public static ShareClipboard Current { get; } = new ShareClipboard();
    }
}
