/*
 * Holds one login's token string, user id, expiry and granted permissions, checked when built. It
 * also keeps a static slot for the current token that only this assembly can set, and serializes a
 * token using the dictionary keys that LoginResult defines.
 */
namespace Facebook.Unity
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Represents userId, appId, permissions, expiration time and valid state for a given context.
    /// This token is used to confirm that the app has permission to make API calls on behalf
    /// of the user
    /// </summary>
    public class AccessToken
    {
        /// <summary>
        /// Creates access token from the given values
        /// </summary>
        /// <param name="tokenString">Token string.</param>
        /// <param name="userId">User identifier.</param>
        /// <param name="expirationTime">Expiration time.</param>
        /// <param name="permissions">Access token permissions</param>
        public AccessToken(string tokenString, string userId, DateTime expirationTime, IEnumerable<string> permissions)
        {
            // IsNullOrEmpty means an empty string also fails with ArgumentNullException, not only
            // null; the checks run in order, so only the first failing argument is reported.
            if (string.IsNullOrEmpty(tokenString))
            {
                throw new ArgumentNullException("tokenString");
            }
            else if (string.IsNullOrEmpty(userId))
            {
                throw new ArgumentNullException("userId");
            }
            else if (expirationTime == DateTime.MinValue)
            {
                throw new ArgumentException("Expiration time is unassigned");
            }
            else if (permissions == null)
            {
                throw new ArgumentNullException("permissions");
            }

            this.TokenString = tokenString;
            this.ExpirationTime = expirationTime;
            this.Permissions = permissions;
            this.UserId = userId;
        }

        /// <summary>
        /// Token for making API calls using this app on behalf of the logged in user
        /// Null if you have not logged the user in using .LogInWithReadPermissions or
        /// .LogInWithPublishPermissions
        /// </summary>
        public static AccessToken CurrentAccessToken
        {
            get;
            // The internal setter lets code outside the assembly read the current token but not
            // replace it.
            internal set;
        }

        /// <summary>
        /// Gets the token string.
        /// </summary>
        /// <value>The token string.</value>
        public string TokenString { get; internal set; }

        /// <summary>
        /// Gets the expiration time.
        /// </summary>
        /// <value>The expiration time of this token.</value>
        public DateTime ExpirationTime { get; internal set; }

        /// <summary>
        /// Gets the permissions.
        /// </summary>
        /// <value>The permissions granted to this access token</value>
        public IEnumerable<string> Permissions { get; internal set; }

        /// <summary>
        /// Gets the user identifier.
        /// </summary>
        /// <value>The user identifier.</value>
        public string UserId { get; internal set; }

        internal string ToJson()
        {
            var result = new Dictionary<string, string>();
            // Permissions are enumerated at this point and joined with commas, so two grants a and
            // b become the single string "a,b".
            result[LoginResult.PermissionsKey] = string.Join(",", this.Permissions.ToArray());
            // Expiry is stored as a seconds count from Utilities.TotalSeconds, turned into text
            // because every value in the map is a string.
            result[LoginResult.ExpirationTimestampKey] = Utilities.TotalSeconds(this.ExpirationTime).ToString();
            result[LoginResult.AccessTokenKey] = this.TokenString;
            result[LoginResult.UserIdKey] = this.UserId;

            // MiniJSON turns the flat string map into a JSON object string.
            return MiniJSON.Json.Serialize(result);
        }
    }
}
