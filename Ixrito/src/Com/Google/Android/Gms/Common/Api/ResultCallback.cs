/*
 * Receives a finished result through onResult; R must implement Result, so its status can be read.
 */
namespace Com.Google.Android.Gms.Common.Api {
public interface ResultCallback<R> where R : Com.Google.Android.Gms.Common.Api.Result {
    void onResult(R arg_Result_1);
}
}
