namespace AlteNex.ViewModel.EventArgs
{
    #region Delegates

    public delegate void MessageReceived(object sender, MessageEventArgs e);

    #endregion
}
