namespace AlteNex.View
{
    using AlteNex.ViewModel.EventArgs;

    public interface IMessageReceiver
    {
        #region Public Methods and Operators

        /// <summary>
        /// The on message received.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        void OnMessageReceived(object sender, MessageEventArgs e);

        #endregion
    }
}
