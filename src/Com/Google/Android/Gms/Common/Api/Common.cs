namespace Com.Google.Android.Gms.Common.Api {
    /// <summary>
    /// Partial shim for com.google.android.gms.common.api.Result
    /// For use in the Play Games Plugin for Unity3d
    /// </summary>
    public interface Result {
        /// <summary>
        /// Java casing is kept so the shim mirrors the Java interface one to one.
        /// </summary>
        Status getStatus();
    } // public interface Result

    /// <summary>
    /// Shim for com.google.android.gms.common.api.ResultCallback
    /// For use in the Play Games Plugin for Unity3d
    /// </summary>
    public interface ResultCallback<R> where R : Result {
        /// <summary>
        /// The constraint limits callbacks to result types that expose getStatus.
        /// </summary>
        void onResult(R arg_Result_1);
    } // public interface ResultCallback
} // namespace Com.Google.Android.Gms.Common.Api
