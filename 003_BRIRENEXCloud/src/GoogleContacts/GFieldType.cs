/*
 * Declares the field kinds Work (0), Home (1) and Custom (2).
 */
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.GoogleContacts
{
    public enum GFieldType
    {
        Work,
        Home,
        Custom
    }
}
