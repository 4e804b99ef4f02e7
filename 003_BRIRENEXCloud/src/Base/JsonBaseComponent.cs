/*
 * Abstract self-typed base marked for data contract serialization, with only a protected
 * constructor.
 */
namespace BRIRENEX.Cloud.Base
{
[System.Serializable]
[System.Runtime.Serialization.DataContract]
public abstract class JsonBaseComponent<T> where T : JsonBaseComponent<T>
{
    protected JsonBaseComponent()
    {}
}
}
