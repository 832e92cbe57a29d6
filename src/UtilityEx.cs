/*
 * Validates player names, clan names, clan descriptions and email addresses. Each failed check
 * shows a red on-screen hint and returns false. Name and description checks finish by searching a
 * blocked-word list that is loaded lazily from Resources. The class also holds a partial shuffle
 * that picks random indices, first-match placeholder replacement and a stack of start times for
 * nested timing.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

internal class UtilityEx
{
	public const int UIINPUT_ADJUST_CHARCOUNT = 20;	//UI设计17字后截断，可以自动调整宽度，最好保证20字长宽适应。
	public const int MIN_PLAYER_NAME = 2;
	public const int MAX_PLAYER_NAME = 12;


	public const int MIN_CLAN_NAME = 2;
	public const int MAX_CLAN_NAME = 12;
	public const int MAX_CHAT_MESSAGE_CHAR = 50;

	/// <summary>
	/// 联盟描述
	/// </summary>
	public const int MAX_DESCRIPTION_CHAR = 50;

	private const string RegEmail = @"^[_A-Za-z0-9-]+(\.[_A-Za-z0-9-]+)*@[A-Za-z0-9-]+(\.[A-Za-z0-9-]+)*((\.[A-Za-z]{2,}){1}$)";

	public UtilityEx ()
	{

	}


	// stack to store the time when function start
	static readonly Stack<TimeSpan> _tsEvents = new Stack<TimeSpan> ();
	/// <summary>
	/// Pushes a start time, so StartCount and EndCount calls pair up last-in, first-out.
	/// </summary>
	public static void StartCount ()
	{
		var tsEvent = new TimeSpan (DateTime.Now.Ticks);
		_tsEvents.Push (tsEvent);
	}


	/// <summary>
	/// Calculate the time use
	/// </summary>
	/// <param name="type">for check(Function name)</param>
	public static void EndCount (string type)
	{
		// An EndCount with no matching StartCount does nothing.
		if (_tsEvents.Count > 0) {
			TimeSpan startEvent = _tsEvents.Pop ();
			TimeSpan endEvent = new TimeSpan (DateTime.Now.Ticks);
				TimeSpan useTime = endEvent.Subtract (startEvent).Duration ();
		}
	}

	public static int[] GetRandoms (int randomNum, int totalNum)
	{
		int i, randomPos;
		int[] all = new int[totalNum];

		for (i = 0; i < totalNum; i++) {
			all [i] = i;
		}
		randomNum = Mathf.Min (randomNum, totalNum);

		// Partial Fisher–Yates shuffle: Random.Range excludes its upper bound, so position i swaps
		// with a slot from i to totalNum-1. For example, 3 of 5 gives three distinct indices from
		// 0 to 4. When randomNum is at least totalNum, the whole shuffled array is returned.
		for (i = 0; i < randomNum; i++) {
			randomPos = UnityEngine.Random.Range (i, totalNum);
			int tmp = all [i];
			all [i] = all [randomPos];
			all [randomPos] = tmp;
		}

		if (randomNum == totalNum) {
			return all;
		} else {
			int[] result = new int[randomNum];
			for (i = 0; i < randomNum; i++) {
				result [i] = all [i];
			}
			return result;
		}
	}

	/// <summary>
	/// Pairs comma-separated symbols and values by index and replaces only the first match of each
	/// symbol, with later searches seeing earlier replacements. For example, "{0} has {1}" with
	/// "{0},{1}" and "x,3" gives "x has 3". Extra values are ignored, and too few values return the
	/// input unchanged.
	/// </summary>
	public static string TranTextBySymbol (string originStr, string symbols, string values)
	{
		string[] tmpSymbols = symbols.Split (',');
		string[] tmpValues = values.Split (',');

		if (tmpSymbols.Length > tmpValues.Length)
			return originStr;

		for (int i = 0; i < tmpSymbols.Length; ++i) {
			var symbol = tmpSymbols [i];
			var value = tmpValues [i];
			int index = originStr.IndexOf (symbol);
			if (index >= 0) {
				originStr = originStr.Substring (0, index) + value + originStr.Substring (index + symbol.Length);					
			}
		}
		return originStr;
	}

	public static int GetIntFromString (string param)
	{
		int result = 0;
		if (int.TryParse (param, out result)) {
			return result;
		} else {
			return 0;
		}
	}

	/// <summary>
	/// Checks run in order: empty or too short, too long, then characters, then blocked words.
	/// Lengths count UTF-16 chars, and \w also accepts Unicode letters and digits.
	/// </summary>
	public static bool CheckInputNameValid (string inputName)
	{
		if (string.IsNullOrEmpty (inputName) || inputName.Length < MIN_PLAYER_NAME) {
			LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect",
				Localization.instance.Get ("HINT_CLIENT_CHANGE_NAME_VACANT"), LeTextAnimatorManager.Red, false);
			return false;
		}

		if (inputName.Length > MAX_PLAYER_NAME) {
			LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect",
				Localization.instance.Get ("HINT_CLIENT_CHANGE_NAME_LONG"), LeTextAnimatorManager.Red, false);
			return false;
		}

		Regex rx = new Regex ("^\\w+$");
		var match = rx.Match (inputName);
		if (!match.Success) {
			LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect",
				Localization.instance.Get ("HINT_CLIENT_PLAYER_NAME_INVALID"), LeTextAnimatorManager.Red, false);
			return false;
		}

		return CheckBlockedWorld (inputName);
	}

	/// <summary>
	/// The pattern needs a final label of at least two letters; a null email makes Regex.Match
	/// throw.
	/// </summary>
	public static bool CheckEmailFormat (string email)
	{
		Regex rx = new Regex (RegEmail);
		var match = rx.Match (email);
		if (!match.Success) {
			LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect",
				Localization.instance.Get ("ACCOUNT_EMAIL_FORMAT_INCORRECT"), LeTextAnimatorManager.Red, false);
			return false;
		}

		return true;
	}

	/// <summary>
	/// 请与 PlayerNameValidator 保持同步
	/// </summary>
	/// <returns><c>true</c>, if clan name valid was checked, <c>false</c> otherwise.</returns>
	/// <param name="inputName">Input name.</param>
	public static bool CheckClanNameValid (string inputName)
	{
		if (string.IsNullOrEmpty (inputName) || inputName.Length < MIN_CLAN_NAME) {
			LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect",
				Localization.instance.Get ("HINT_CLIENT_CHANGE_NAME_VACANT"), LeTextAnimatorManager.Red, false);
			return false;
		}

		if (inputName.Length > MAX_CLAN_NAME) {
			LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect",
				Localization.instance.Get ("HINT_CLIENT_CHANGE_NAME_LONG"), LeTextAnimatorManager.Red, false);
			return false;
		}

		Regex rx = new Regex ("^\\w+$");
		var match = rx.Match (inputName);
		if (!match.Success) {
			LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect",
				Localization.instance.Get ("HINT_CLIENT_ALLIANCE_NAME_INVALID"), LeTextAnimatorManager.Red, false);
			return false;
		}

		return CheckBlockedWorld (inputName);
	}

	public static bool CheckClanDescValid (string input)
	{
		// An empty description is accepted and skips the blocked-word check.
		if (string.IsNullOrEmpty (input)) {
			return true;
		}
		if (input.Length > MAX_DESCRIPTION_CHAR) {
			LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect",
				Localization.instance.Get ("HINT_CLIENT_CHANGE_CLAN_DESC_LONG"), LeTextAnimatorManager.Red, false);
			return false;
		}

		return CheckBlockedWorld (input);
	}

	public static string TrimMessage (string input)
	{
		// Removes trailing whitespace only; leading whitespace is kept.
		string result = input.TrimEnd ();
		return result;

	}

	private static List<string> _blockedWorldList;
	public static List<string> BlockedWorldList {
		get {
			// When the "blocked" asset is missing, a warning is logged and the field stays null,
			// so the load is tried again on the next access.
			if (_blockedWorldList == null) {
				TextAsset bindata = Resources.Load ("blocked") as TextAsset;
				if (bindata != null) {
					_blockedWorldList = new List<string>();
					ByteReader reader = new ByteReader (bindata);
					_blockedWorldList = reader.ReadList ();
				} else {
					Debug.LogWarning ("LoadData() opening file failed: blocked");
				}
			}
			return _blockedWorldList;
		}
	}

	public static bool CheckBlockedWorld (string input)
	{
		foreach (string blockWorldItem in BlockedWorldList) {
			// Plain substring match, so a blocked entry anywhere inside the input rejects it.
			if (input.Contains (blockWorldItem)) {
				Debug.Log ("CheckBlockedWorld:" + blockWorldItem);
				LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect",
					Localization.instance.Get ("HINT_BLOCKED_BY_GFW"), LeTextAnimatorManager.Red, false);
				return false;
			}
		}
		return true;
	}
}
