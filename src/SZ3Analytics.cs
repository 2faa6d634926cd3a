/*
 * Sends gameplay events to two analytics back ends. Each method fills an object-valued dictionary
 * and copies it into strings for Flurry through GRFlurryAndroid. It then adds the level directory
 * version and passes the original dictionary to Unity Analytics. Because the string copy is made
 * first, only Unity Analytics receives version. Init starts the Flurry session once.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Cloud.Analytics;

public class SZ3Analytics : MonoBehaviour 
{
  /// <summary>
  /// Event names shared by both back ends.
  /// </summary>
  public const string surveyEvent = "survey";
  
  public const string levelEvent = "played_level";
  
  public const string winEvent = "won_level";
  
  public const string continueEvent = "use_continue";
  
  public const string rewindEvent = "use_rewind";

  protected static bool _initialized;

  /// <summary>
  /// The key passed to Flurry when the session starts.
  /// </summary>
  protected static string apiKey = "YOUR_FLURRY_API_KEY";

  public static void Init()
  {
    if (_initialized)
    {
      return;
    }

    // Later calls return early, so the session is started at most once per run.
    _initialized = true;

    GRFlurryAndroid.OnStartSession(apiKey);
  }

  public static void FinishLevelEvent(
    int levelIndex,
    bool finished,
    float completion,
    float fooCompletion,
    float unbiasedCompletion,
    int continues,
    int rewinds,
    float time,
    ulong path)
  {
    // A capacity of 10 fits the nine fields plus version.
    Dictionary<string, object> dict = new Dictionary<string, object>(10);
    dict.Add("level_index", levelIndex);
    // foo_95 is true when fooCompletion is at least 0.95.
    dict.Add("foo_95", fooCompletion >= .95f ? "true" : "false");
    // Fractions become whole percentages, so 0.456 gives 46.
    dict.Add("completion", Mathf.RoundToInt(completion * 100));    
    dict.Add("unbiased_completion", Mathf.RoundToInt(unbiasedCompletion * 100));

    // A finished level counts as won only when fooCompletion reaches 1; an unfinished one is a
    // quit, whatever its completion.
    if (finished)
    {
      dict.Add("result", fooCompletion >= 1 ? "won" : "lost");
    }
    else
    {
      dict.Add("result", "quit");
    }

    dict.Add("continues", continues);
    dict.Add("rewinds", rewinds);
    // time is sent unrounded, unlike completion.
    dict.Add("time", time);

    // path is a ulong and reaches Flurry as its decimal string.
    dict.Add("path", path);

    Dictionary<string, string> stringDict = new Dictionary<string, string>(dict.Count);

    foreach (KeyValuePair<string ,object> kv in dict)
    {
      // Flurry takes only strings, so every value, numbers included, is converted with ToString.
      stringDict.Add(kv.Key, kv.Value.ToString());
    }

    GRFlurryAndroid.LogEventWithParameters(SZ3Analytics.levelEvent, stringDict, false);

	  dict.Add("version", _TEMP_Progress.levelsDirectory.version);
    UnityAnalytics.CustomEvent(SZ3Analytics.levelEvent, dict);
  }

  public static void AddWinEvent(
    int levelIndex,
    int foo_95Attempts,
    int attempts,
    float completion,
    int continues,
    int rewinds,
    int stars,
    ulong path)
  {
    Dictionary<string, object> dict = new Dictionary<string, object>(10);
    dict.Add("level_index", levelIndex);
    // This is attempts divided by foo_95Attempts in float, rounded to one decimal: 7 and 3 give
    // 2.333, then 23, then 2.3. A zero foo_95Attempts yields infinity, or NaN when attempts is
    // also 0.
    dict.Add("foo_95Factor", Mathf.Round((float)attempts / foo_95Attempts * 10) * .1f);
    dict.Add("attempts", attempts);
    dict.Add("completion", Mathf.RoundToInt(completion * 100));
    dict.Add("continues", continues);
    dict.Add("rewinds", rewinds);
    dict.Add("stars", stars);
    dict.Add("path", path);

    Dictionary<string, string> stringDict = new Dictionary<string, string>(dict.Count);

    foreach (KeyValuePair<string ,object> kv in dict)
    {
      stringDict.Add(kv.Key, kv.Value.ToString());
    }

    GRFlurryAndroid.LogEventWithParameters(SZ3Analytics.winEvent, stringDict, false);

    dict.Add("version", _TEMP_Progress.levelsDirectory.version);
    UnityAnalytics.CustomEvent(SZ3Analytics.winEvent, dict);    
  }

  public static void ContinueEvent(
    int levelIndex,
    float completion,
    bool tutorial,
    ulong path)
  {
    Dictionary<string, object> dict = new Dictionary<string, object>(10);
    dict.Add("level_index", levelIndex);
    dict.Add("completion", Mathf.RoundToInt(completion * 100));
    // Booleans go out as the strings true and false rather than as bool values.
    dict.Add("tutorial", tutorial ? "true" : "false");
    dict.Add("path", path);

    Dictionary<string, string> stringDict = new Dictionary<string, string>(dict.Count);

    foreach (KeyValuePair<string ,object> kv in dict)
    {
      stringDict.Add(kv.Key, kv.Value.ToString());
    }

    GRFlurryAndroid.LogEventWithParameters(SZ3Analytics.continueEvent, stringDict, false);

    dict.Add("version", _TEMP_Progress.levelsDirectory.version);
    UnityAnalytics.CustomEvent(SZ3Analytics.continueEvent, dict);    
  }

  public static void RewindEvent(
    int levelIndex,
    int shot,
    float completion,
    bool tutorial,
    int pathPoint)
  {
    Dictionary<string, object> dict = new Dictionary<string, object>(10);
    dict.Add("level_index", levelIndex);
    dict.Add("shot", shot);
    dict.Add("pathPoint", pathPoint);
    dict.Add("completion", Mathf.RoundToInt(completion * 100));
    dict.Add("tutorial", tutorial ? "true" : "false");

    Dictionary<string, string> stringDict = new Dictionary<string, string>(dict.Count);

    foreach (KeyValuePair<string ,object> kv in dict)
    {
      stringDict.Add(kv.Key, kv.Value.ToString());
    }

    GRFlurryAndroid.LogEventWithParameters(SZ3Analytics.rewindEvent, stringDict, false);

    dict.Add("version", _TEMP_Progress.levelsDirectory.version);
    UnityAnalytics.CustomEvent(SZ3Analytics.rewindEvent, dict);    
  }

  public static void SurveyEvent(
    string rating,
    string comment)
  {
    // Rating and comment are already strings, so the Flurry dictionary is built directly instead
    // of through conversion.
    Dictionary<string, object> dict = new Dictionary<string, object>(3);
    dict.Add("rating", rating);
    dict.Add("comment", comment);

    GRFlurryAndroid.LogEventWithParameters(SZ3Analytics.surveyEvent, new Dictionary<string, string> { { "rating", rating }, { "comment", comment } }, false);

    dict.Add("version", _TEMP_Progress.levelsDirectory.version);
    UnityAnalytics.CustomEvent(SZ3Analytics.surveyEvent, dict);
  }

  public static void PurchaseEvent(
    string productId,
    decimal price,
    string currency,
    string receipt,
    string signature)
  {
    // Purchases go to Unity Analytics only, not to Flurry.
    UnityAnalytics.Transaction(productId, price, currency, receipt, signature);
  }
}
