/*
 * One named property parameter: a string value plus Required and RenderIfEmpty flags.
 */
namespace BRIRENEX.vFormats
{
    public class vParam
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public bool Required { get; set; }
        public bool RenderIfEmpty { get; set; }
    }
}
