// Stand-in for Unity's social API and Game Center (UnityEngine.SocialPlatforms, UnityEngine.SocialPlatforms.GameCenter):
// src/ names these namespaces in using lines only and calls nothing in them, so they hold nothing the game uses;
// nobody is signed in.
namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform
    {
    }
}
