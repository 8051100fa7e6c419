// Stand-in support for the SDK stand-ins in this folder (Steam, Prime31, Google Play Game Services,
// Amazon GameCircle, AppsFlyer). Not part of any SDK: it only keeps a record of the calls the game
// made to those stand-ins, so a test or the host can read them, and writes each call to the log
// ("SDK Class.method(args) -> outcome"). Nothing is sent anywhere.
using System.Collections.Generic;

/// <summary>
/// One call the game made to an SDK stand-in.
/// </summary>
public class SdkCall
{
	/// <summary>The stand-in class that was called, e.g. "AppsFlyer" or "PlayGameServices".</summary>
	public string sdk;
	/// <summary>The member that was called, e.g. "trackEvent".</summary>
	public string method;
	/// <summary>The arguments, in call order.</summary>
	public object[] args;
	/// <summary>What the stand-in answered: "recorded", "refused: ...", "failed: ...".</summary>
	public string outcome;

	public override string ToString()
	{
		string[] parts = new string[args.Length];
		for (int i = 0; i < args.Length; i++)
		{
			parts[i] = args[i] == null ? "null" : args[i].ToString();
		}
		return sdk + "." + method + "(" + string.Join(", ", parts) + ") -> " + outcome;
	}
}

/// <summary>
/// The public record of every SDK stand-in call, in order. Nothing is sent: this list is the
/// only place their calls go.
/// </summary>
public static class SdkCallLog
{
	public static readonly List<SdkCall> calls = new List<SdkCall>();

	public static void Record(string sdk, string method, string outcome, params object[] args)
	{
		SdkCall call = new SdkCall();
		call.sdk = sdk;
		call.method = method;
		call.args = args ?? new object[0];
		call.outcome = outcome;
		calls.Add(call);
		// One line in the log too, so a run in another load context can see the call.
		UnityEngine.Debug.Log("SDK " + call);
	}
}
