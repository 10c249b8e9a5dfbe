namespace AlteNex.ViewModel.EventArgs
{
    using System;

    #region Delegates

    public delegate void MessageReceived(object sender, MessageEventArgs e);

    #endregion

    public class MessageEventArgs : System.EventArgs
    {
        public MessageAction Action { get; set; }

        /// <summary>
        ///     The exception of a malformed import line, or of an export file that could not be written
        /// </summary>
        public Exception Ex { get; set; }

        /// <summary>
        ///     The reading id for details, the saved image's file name
        /// </summary>
        public string Arguments { get; set; }
    }
}
