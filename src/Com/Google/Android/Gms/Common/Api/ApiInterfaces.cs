/*
 * Declares Result, which exposes a Status, and ResultCallback, which receives a value constrained
 * to Result.
 */
namespace Com.Google.Android.Gms.Common.Api
{
	public interface Result
	{
		global::Com.Google.Android.Gms.Common.Api.Status getStatus();
	}

	public interface ResultCallback<R> where R : global::Com.Google.Android.Gms.Common.Api.Result
	{
		void onResult (R arg_Result_1);
	}
}
