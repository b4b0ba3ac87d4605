/*
 * Plain value holder for a user's login state; as a struct, its default value has null ids and
 * default token fields.
 */
namespace TORVATRA.Unity
{
    public struct LoginInfo
    {
        public string userId;
        public string exploitId;
        public AccessToken accessToken;
        public SecurityToken securityToken;

        public LoginInfo(string userId, string exploitId, AccessToken accessToken, SecurityToken securityToken)
        {
            this.userId = userId;
            this.exploitId = exploitId;
            this.accessToken = accessToken;
            this.securityToken = securityToken;
        }
    }
}
