/*
 * Loads one localized text row. Columns 1 to 9 hold the same text in nine languages and are stored
 * by SystemLanguage. Columns 10 and 11 hold the German article key and an optional replacement
 * noun.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalizationText : baseTable{
	//tw , en , cn , jp , kr , sp , fr , ru , de
	public Dictionary<SystemLanguage, string> textDic = new Dictionary<SystemLanguage, string>();

    public string deArticle = string.Empty; //定冠詞
    public string deReplace = string.Empty; //取代文章

	public override void loadTable(string[,] grid, int row){

        // A row whose first cell is null adds no text and keeps the default empty article fields.
        if (grid[0, row] != null)
        {
            id = System.Int32.Parse(grid[0, row]);
            ReplaceEnter(SystemLanguage.Chinese, grid[1, row]);
            ReplaceEnter(SystemLanguage.English, grid[2, row]);
            ReplaceEnter(SystemLanguage.ChineseSimplified, grid[3, row]);
            ReplaceEnter(SystemLanguage.Japanese, grid[4, row]);
            ReplaceEnter(SystemLanguage.Korean, grid[5, row]);
            ReplaceEnter(SystemLanguage.Spanish, grid[6, row]);
            ReplaceEnter(SystemLanguage.French, grid[7, row]);
            ReplaceEnter(SystemLanguage.Russian, grid[8, row]);
            ReplaceEnter(SystemLanguage.German, grid[9, row]);

            deArticle = grid[10, row];
            deReplace = grid[11, row];
        }
	}

    public void ReplaceEnter(SystemLanguage language, string input)
    {
        string result = string.Empty;
        // Every <> marker becomes a newline, so "Line A<>Line B" is stored as two lines. A null
        // cell throws here, and adding a language that is already present throws on Add.
        result = input.Replace("<>","\n");
        textDic.Add(language, result);
    }
}
