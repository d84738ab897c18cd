// Stand-in for Unity's WWW (UnityEngine): a web request. This machine has no network, so a request ends at once,
// failed: yielding it waits for nothing, and LoadImageIntoTexture leaves the texture as it was.
namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        public WWW(string url) { }

        /// <summary>Done at once (the request has failed).</summary>
        public override bool keepWaiting { get { return false; } }

        /// <summary>Nothing was downloaded: the texture keeps its size and pixels.</summary>
        public void LoadImageIntoTexture(Texture2D texture) { }
    }
}
