namespace BRIRENEX.Cloud.Base
{
    /// <summary>
    /// Base of the option sets (permissions) an item carries.
    /// </summary>
    public class CloudOptions
    {
    }
}
