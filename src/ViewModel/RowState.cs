namespace AlteNex.ViewModel
{
    using AlteNex.ViewModel.EventArgs;

    /// <summary>
    ///     The row state.
    /// </summary>
    public enum RowState
    {
        #region Constants

        /// <summary>
        ///     The undefined.
        /// </summary>
        Undefined, 

        /// <summary>
        ///     The persisted.
        /// </summary>
        Persisted, 

        /// <summary>
        ///     The calculated.
        /// </summary>
        Calculated

        #endregion
    }
}
