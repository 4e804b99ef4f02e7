// Dav's files import this namespace; the core's exceptions live in BRIRENEX.Cloud.Base.
namespace BRIRENEX.Cloud.Exceptions
{
}
