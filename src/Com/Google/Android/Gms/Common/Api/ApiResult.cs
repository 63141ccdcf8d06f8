namespace Com.Google.Android.Gms.Common.Api
{
    /**
     * Generic interface for the results(s) of an API call.
     * Instances of this interface provide access to the getStatus,
     * which indicates whether the call succeeded.
     */
    public interface Result
    {
        /**
         * Indicates how the API call succeeded or failed.
         */
        Status getStatus();
    }

    /// <summary>
    /// The constraint R : Result lets onResult always read getStatus from its argument.
    /// </summary>
    public interface ResultCallback<R> where R : Result
    {
        /**
                     * Called when a PendingResult transitions to the ready state.
                     *
                     * @param result The {@link Result} of the PendingResult which has become ready.
                     */
        void onResult(R arg_Result_1);
    }
}
