namespace BRIRENEX.Cloud.Base
{
    /// <summary>
    /// Account information of a component.
    /// </summary>
    public class AuthenticationInfo
    {
    }
}
