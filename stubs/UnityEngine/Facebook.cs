// Stand-in for the Facebook SDK (Facebook.Unity), a sign-in and sharing service that is not
// rebuilt. It holds one stand-in account that the host gives it, logs in with the permissions asked
// for, answers the Graph calls the game makes from what it holds, records each shared post with a
// new id, and counts the likes and comments the host adds as other users would.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public enum HttpMethod { GET, POST, DELETE }

    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }
    public interface IGraphResult : IResult { Texture2D Texture { get; } }
    public interface ILoginResult : IResult { }
    public interface IShareResult : IResult { string PostId { get; } }

    internal class Result : IGraphResult, ILoginResult, IShareResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
        public Texture2D Texture { get; set; }
        public string PostId { get; set; }
        public override string ToString()
        {
            return string.Join(", ", ResultDictionary.Select(p => p.Key + ": " + p.Value));
        }
    }

    public class AccessToken
    {
        public IEnumerable<string> Permissions { get; internal set; }
        public static AccessToken CurrentAccessToken { get; internal set; }
    }

    public static class FB
    {
        /// <summary>A shared post, with the counts other users have added.</summary>
        public class Post
        {
            public string Id, Picture;
            public int Likes, Comments;
        }

        static string firstName = "Player", email = "player@example.com";
        static int nextPost = 1;
        public static readonly List<Post> Posts = new List<Post>();

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        /// <summary>The host's stand-in account; forgets any login, posts and counts.</summary>
        public static void SetAccount(string name, string address)
        {
            firstName = name;
            email = address;
            IsInitialized = false;
            AccessToken.CurrentAccessToken = null;
            Posts.Clear();
            nextPost = 1;
        }

        /// <summary>Other users like or comment on a shared post.</summary>
        public static bool AddReactions(string postId, int likes, int comments)
        {
            Post post = Posts.FirstOrDefault(p => p.Id == postId);
            if (post == null) return false;
            post.Likes += likes;
            post.Comments += comments;
            return true;
        }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            // Initialisation completes at once and onHideUnity is never called, whereas the real
            // SDK calls it when its own dialogs cover the game.
            if (onInitComplete != null) Engine.Guard(() => onInitComplete());
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            // Every permission asked for is granted at once, with no login dialog, whereas the
            // real SDK shows one and the player may cancel or decline some permissions.
            AccessToken.CurrentAccessToken = new AccessToken { Permissions = permissions.ToList() };
            Answer(callback, new Result { ResultDictionary = { ["granted_permissions"] = string.Join(",", permissions) } });
        }

        public static void LogOut() { AccessToken.CurrentAccessToken = null; }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            Result r = new Result();
            string[] parts = query.Split('?')[0].Trim('/').Split('/');
            Post post = Posts.FirstOrDefault(p => p.Id == parts[0]);
            if (!IsLoggedIn) r.Error = "An active access token must be used to query information about the current user.";
            else if (parts[0] == "me" && parts.Length == 1)
            {
                r.ResultDictionary["first_name"] = firstName;
                r.ResultDictionary["email"] = email;
                r.ResultDictionary["id"] = "1";
            }
            else if (parts[0] == "me" && parts[1] == "picture") r.Texture = new Texture2D(128, 128) { name = firstName + " picture" };
            else if (post != null && parts.Length == 2 && (parts[1] == "likes" || parts[1] == "comments"))
            {
                int count = parts[1] == "likes" ? post.Likes : post.Comments;
                r.ResultDictionary["data"] = new List<object>();
                r.ResultDictionary["summary"] = new Dictionary<string, object> { ["total_count"] = count };
            }
            else r.Error = "Unsupported get request: " + query;
            Answer(callback, r);
        }

        public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
        {
            Result r = new Result();
            if (!IsLoggedIn) r.Error = "Not logged in";
            else
            {
                Post post = new Post { Id = "1_" + nextPost++, Picture = picture?.ToString() };
                Posts.Add(post);
                r.PostId = post.Id;
                r.ResultDictionary["id"] = post.Id;
                Debug.Log("Facebook stand-in: shared post " + post.Id + " with picture " + post.Picture);
            }
            Answer(callback, r);
        }

        static void Answer<T>(FacebookDelegate<T> callback, Result r) where T : IResult
        {
            // The callback runs before the call returns, whereas the real SDK answers later, once
            // its network request is done.
            if (callback != null) Engine.Guard(() => callback((T)(IResult)r));
        }
    }
}
