namespace SelreNex.Entities
{
    /// <summary>
    /// Class to save the validation of an API call, saves 
    /// the URL which was called, a bool if the call was a success (e.g 200) and the returned content.
    /// </summary>
    public class APiValidation
    {
        /// <summary>
        /// The Url which was called
        /// </summary>
        public string Url { get; set; }
        /// <summary>
        /// Bool to indicate if the Call worked
        /// </summary>
        public bool Success { get; set; }
        /// <summary>
        /// The returned content
        /// </summary>
        public string Content { get; set; }
    }
}
