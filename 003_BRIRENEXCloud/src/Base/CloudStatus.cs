/*
 * Plain holder for a status split into protocol, version, HTTP code and text; the folder Status
 * setter fills it through CloudBase.SeparateStatus.
 */
using System.Xml.Serialization;

namespace BRIRENEX.Cloud.Base
{
public class CloudStatus
{
    public string? Protocol { get; set; }

    public string? ProtocolVersion { get; set; }

    public System.Net.HttpStatusCode StatusCode { get; set; }

    public string? StatusString { get; set; }
}
}
