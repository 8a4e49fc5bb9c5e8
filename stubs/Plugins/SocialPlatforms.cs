// Stands in for Unity's UnityEngine.SocialPlatforms interfaces (ILocalUser, IUserProfile, IScore),
// only the members the game reads; Google Play Games implements them (PlayGamesPlatform.cs).
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string id { get; }
        string userName { get; }
        Texture2D image { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        string userID { get; }
        long value { get; }
    }
}
