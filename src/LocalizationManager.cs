/*
 * Builds a noun phrase from the localization table for the player's current language. For German
 * it puts the article in front of the noun; the article comes from the sentence's article-format
 * row and the noun's gender key. For every other language it returns the noun's plain text, and
 * the sentence id goes unused.
 */
using UnityEngine;

public class LocalizationManager{

	public LocalizationManager(){
	}

    /// <summary>
    /// 組合兩個共通資料,
    /// </summary>
    /// <param name="sentenceId">德語的Table內文章ID會當做槓桿,用來決定是否要替換名詞語尾</param>
    /// <param name="nounId"></param>
    /// <returns></returns>
    public string ApendSentence(int sentenceId, int nounId)
    {
        string str = string.Empty;
        LocalizationText sentence = Singleton<TableManager>.Instance._LocalizationTextTable[sentenceId];
        LocalizationText noun = Singleton<TableManager>.Instance._LocalizationTextTable[nounId];

        if (Singleton<Player>.Instance._CurrentLanguage == SystemLanguage.German)
        {
            // The sentence's deArticle cell must hold an integer id in the article-format table,
            // and the noun's deArticle must be one of that row's keys, such as Maskulinum.
            DEArticleFormat deArticle = Singleton<TableManager>.Instance._DeArticleFormatTable[int.Parse(sentence.deArticle)];
            // If the sentence has no German text, the result stays an empty string.
            if (sentence.textDic.ContainsKey(Singleton<Player>.Instance._CurrentLanguage))
            {
                string defArticle = deArticle.DeDictionary[noun.deArticle];

                string nouns = noun.textDic[Singleton<Player>.Instance._CurrentLanguage];
                if (noun.deReplace != string.Empty) //有定義取代字就把預設的改掉
                {
                    nouns = noun.deReplace;
                }

                str = defArticle + " " + nouns;
            }
        }
        else
        {
            str = noun.textDic[Singleton<Player>.Instance._CurrentLanguage];
        }
       
        return str;
    }

    public void TestGerman()
    {
    }
}
