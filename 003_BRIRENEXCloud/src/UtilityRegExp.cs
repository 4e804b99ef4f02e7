namespace BRIRENEX.Cloud
{
    /// <summary>
    /// Patterns used to strip nulls from serialised JSON.
    /// </summary>
    public static class UtilityRegExp
    {
        /// <summary>
        /// A member whose value is null, with the comma after it: "name":null,
        /// </summary>
        public const string JsonNullRegEx = "(?<=[{,])\"[^\"]*\":null,?";

        /// <summary>
        /// An array holding only nulls: [null,null]
        /// </summary>
        public const string JsonNullArrayRegEx = @"\[null(,null)*\]";
    }
}
