/*
 * Checks player text against three word lists that are loaded once, on first access of the
 * instance property: exact chat entries, chat substrings and name substrings. IsPossibleName and
 * IsPossibleText only return yes or no. SetPossibleText rewrites the caller's string, masking each
 * chat substring it finds with the same number of asterisks. Both substring checks lower-case the
 * input and walk its distinct characters, scanning only the lists filed under those characters,
 * with excludeChar as a shared scratch list cleared at the start of each call.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Singleton word filter. Chat uses exact matches (chatEqul) and substring matches (chatInclude);
/// names use substring matches only. Include lists are keyed by each entry's lower-cased first
/// character, so a check only scans words starting with a character found in the lower-cased text.
/// </summary>
public class BannedWord
{
    static BannedWord _instance;

    HashSet<string> chatEqul = new HashSet<string>();
    Dictionary<char, List<string>> chatInclude = new Dictionary<char, List<string>>();

    Dictionary<char, List<string>> nameInclude = new Dictionary<char, List<string>>();

    /// <summary>
    /// Scratch set of characters already looked up during one check, so a name like "aaab" scans
    /// the 'a' list only once.
    /// </summary>
    List<char> excludeChar = new List<char>();



    public static BannedWord instance
    {
        get
        {
            // The first access builds the instance and loads all three lists; later calls reuse
            // them.
            if(_instance == null)
            {
                _instance = new BannedWord();
                _instance.Initialize();
            }

            return _instance;
        }
    }

    void Initialize()
    {
        InitializeChatEqul();
        InitializeChatInclude();
        InitializeNameInclude();
    }

    void InitializeChatEqul()
    {
        // Matching against this set is case-sensitive because the HashSet uses the default string
        // comparer, so "Bad" and "bad" are separate entries.
        string[] textList = GetTextList("Text/chat_equal");

        if(textList != null)
        {
            for(int i = 0; i < textList.Length; i++)
            {
                // Blank lines, including the empty element left after a trailing CRLF, are skipped
                // so they never match.
                if(textList[i].Length == 0)
                    continue;

                chatEqul.Add(textList[i]);
            }
        }
    }

    void InitializeChatInclude()
    {
        string[] textList = GetTextList("Text/chat_include");

        if(textList != null)
        {
            for(int i = 0; i < textList.Length; i++)
            {
                if(textList[i].Length == 0)
                    continue;

                // Keyed by the lower-cased first character to line up with the lower-cased
                // characters walked in the checks; the entry itself keeps its case and is
                // lower-cased at check time.
                char firstCharacter = char.ToLower(textList[i][0]);

                List<string> textInclude;

                if(!chatInclude.TryGetValue(firstCharacter, out textInclude))
                {
                    textInclude = new List<string>();

                    chatInclude.Add(firstCharacter, textInclude);
                }

                textInclude.Add(textList[i]);
            }
        }
    }
    void InitializeNameInclude()
    {
        string[] textList = GetTextList("Text/name_include");

        if(textList != null)
        {
            for(int i = 0; i < textList.Length; i++)
            {
                if(textList[i].Length == 0)
                    continue;

                char firstCharacter = char.ToLower(textList[i][0]);

                List<string> textInclude;

                if(!nameInclude.TryGetValue(firstCharacter, out textInclude))
                {
                    textInclude = new List<string>();

                    nameInclude.Add(firstCharacter, textInclude);
                }

                textInclude.Add(textList[i]);
            }
        }
    }

    string[] GetTextList(string filePath)
    {
        // A missing or non-text asset gives null, which leaves that list empty so its check passes
        // everything.
        TextAsset textAsset = ResourceSystem.Load(filePath, true) as TextAsset;

        if(textAsset != null)
        {
            // Only CRLF splits entries; a lone '\n' stays inside an entry.
            return textAsset.text.Split(new string[] { "\r\n" }, System.StringSplitOptions.None);
        }

        return null;
    }

    public bool IsPossibleName(string text)
    {
        text = text.ToLower();

        excludeChar.Clear();

        for(int i = 0; i < text.Length; i++)
        {
            if(excludeChar.Contains(text[i]))
                continue;

            excludeChar.Add(text[i]);


            List<string> textInclude;

            if(nameInclude.TryGetValue(text[i], out textInclude))
            {
                for(int j = 0; j < textInclude.Count; j++)
                {
                    // The whole lower-cased text is searched, not just from position i; the
                    // character only chooses which list to scan. For example, with "bad" filed
                    // under 'b', the name "Xbadz" is rejected when 'b' is reached.
                    if(text.Contains(textInclude[j].ToLower()))
                    {
                        return false;
                    }
                }
            }
        }

        return true;
    }

    public bool IsPossibleText(string text)
    {
        // Exact, case-sensitive whole-string match; true means the text is not in the list.
        return !chatEqul.Contains(text);
    }

    public void SetPossibleText(ref string text)
    {
        //chatInclude
        string lowerTypingText = text.ToLower();

        excludeChar.Clear();

        for(int i = 0; i < lowerTypingText.Length; i++)
        {
            // Asterisks are skipped because they are the mask itself.
            if(excludeChar.Contains(lowerTypingText[i]) || lowerTypingText[i] == '*')
                continue;

            excludeChar.Add(lowerTypingText[i]);


            List<string> textInclude;

            if(chatInclude.TryGetValue(lowerTypingText[i], out textInclude))
            {
                for(int j = 0; j < textInclude.Count; j++)
                {
                    // Positions come from lowerTypingText, which is computed once before any
                    // masking, and are used to cut the same span out of text, so the two strings
                    // must stay the same length.
                    int index = lowerTypingText.IndexOf(textInclude[j].ToLower());

                    while(index > -1)
                    {
                        string replaceTarget = text.Substring(index, textInclude[j].Length);

                        // Replace masks every occurrence of the span, e.g. banned "abc" found as
                        // "AbC" turns every "AbC" into "***"; the next occurrence in any casing
                        // is masked on the next pass.
                        text = text.Replace(replaceTarget, new string('*', textInclude[j].Length));
                        // Searching again from index + 1 in the unmasked lower-case copy finds
                        // later and overlapping hits. For "aBc abc" and the entry "abc", index 0
                        // masks "aBc" to give "*** abc", then index 4 masks "abc" to give "***
                        // ***".
                        index = lowerTypingText.IndexOf(textInclude[j].ToLower(), index + 1);
                    }
                }
            }
        }
    }
}
