/*
 * Masks or detects dictionary words in text; init must succeed before filterString or
 * isFilterString do anything.
 */
using UnityEngine;

public class BadWordFilter {
	static string[] mBadWords;
	/// <summary>
	/// Stays false after a failed load, so a later init tries again.
	/// </summary>
	static bool mInited = false;
	
	public static void init() {
		if (mInited) {
			return;
		}

		string dictionaryString = Utility.LoadResource("Dictionary", typeof(string), true) as string;
		
		if (dictionaryString == null) {
			Utility.LogWarning("Dictionary load fail");
			return;
		}
	
		// Words are comma-separated, then lowercased and trimmed.
		mBadWords = dictionaryString.Split(',');
		
		for (int i = 0; i < mBadWords.Length; i++) {
			mBadWords[i] = mBadWords[i].ToLower().Trim();
		}
		
		mInited = true;
		
		Utility.LogWarning(string.Format("Dictionary word count : {0}", mBadWords.Length));
	}
	
	public static string filterString(string str) {
		if (mInited == false) { 
			Utility.LogWarning("Dictionary is not initialized");
			return str;
		}
		
		for (int i = 0; i < mBadWords.Length; i++) {
			// Empty entries are skipped: Replace throws on an empty search string, and Contains
			// would always match.
			if (mBadWords[i].Length == 0) {
				continue;
			}

			// The match is case-sensitive, so only lowercase occurrences are masked; "bad" becomes
			// "***".
			str = str.Replace(mBadWords[i], new string('*', mBadWords[i].Length));
		}


		return str;
	}
	
	public static bool isFilterString(string str) {
		if (mInited == false) { 
			Utility.LogWarning("Dictionary is not initialized");
			return false;
		}		
		
		for (int i = 0; i < mBadWords.Length; i++) {
			if (mBadWords[i].Length == 0) {
				continue;
			}
			
			if (str.Contains(mBadWords[i])) {
				return true;
			}
		}


		return false;
	}
}
