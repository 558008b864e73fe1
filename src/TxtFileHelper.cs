/*
 * Keeps the lines of the config's gameTxt file in a static buffer indexed by TxtFileEnum. It also
 * deletes files listed in an index table under the base path. Open must run before ReadValue,
 * Write, CopyTo or Save, because fileLines is unset until then. Write only changes memory until
 * Save writes the buffer back.
 */
using System;
using System.Collections.Generic;
using System.IO;

public class TxtFileHelper
{
	public enum TxtFileEnum
	{
		revertDiff,   //回退文件是否差异化更新
		_Last,
	}
	
	private static string indexTable = VersionConfig.GetBasePath() + "Data/IndexTable.txt";
	private static char splitSymble = ';' ; //记录特殊符号
	private static string[] fileLines;

	public static void Open()
	{
		//调用时再读取
		fileLines = new string[1];
		
		// A missing file is created empty, leaving the buffer as a single null line.
		if (!File.Exists(Singleton<Config>.instance.gameTxt))
		{
			File.Create(Singleton<Config>.instance.gameTxt).Close();
		}
		else
		{
			string[] lines = File.ReadAllLines(Singleton<Config>.instance.gameTxt);		
			lines.CopyTo(fileLines, 0);
		}
	}

	public static void Save()
	{
		File.WriteAllLines(Singleton<Config>.instance.gameTxt, fileLines);
	}

	public static T ReadValue<T>(TxtFileEnum txtEnum)
	{
		int fileLine = (int)txtEnum;

		// An out-of-range or empty line gives default(T), e.g. false for bool. Otherwise the text
		// is converted, so "True" becomes true.
		if (fileLines.Length > fileLine && !string.IsNullOrEmpty(fileLines[fileLine]))
			return (T)Convert.ChangeType(fileLines[fileLine], typeof(T));
		return default(T);
	}

	public static string[] CopyTo()
	{
		string []newStrs = new string[fileLines.Length];
		fileLines.CopyTo(newStrs,0);
		return newStrs;
	}
		
	public static void Write<T>(TxtFileEnum txtEnum, T data)
	{
		int fileLine = (int)txtEnum;
		fileLines[fileLine] = data.ToString();
	}

	public static void Delete()
	{
		File.Delete(Singleton<Config>.instance.gameTxt);
	}

	/// <summary>
	/// 根据表中删除文件
	/// </summary>
	/// <returns>删除文件成功或失败</returns>
	public static bool DeleteFile()
	{
		try
		{		
			StreamReader sr = new StreamReader(indexTable);
			string strLine;
			
			while ((strLine = sr.ReadLine()) != null)
			{
				// Entries are split on ';' with empties dropped, so "a;;b" deletes a and b.
				string[] dllLine = strLine.Split(new char[] { splitSymble }, StringSplitOptions.RemoveEmptyEntries);
				
				foreach (string file in dllLine)
				{
					// A failing entry is logged inside DeleteFile(string) and does not stop the
					// loop or change the true result. Only an exception here, such as a missing
					// index table, returns false.
					DeleteFile(file);
				}
			}
			return true;
		}
		catch (Exception ex)
		{
			Singleton<LogManager>.instance.DebugLog(ex.ToString());
			return false;
		}
	}
	
	/// <summary>
	/// 删除文件及文件夹
	/// </summary>
	/// <returns>删除成功或失败</returns>
	public static bool DeleteFile(string path)
	{
		try
		{
			// Paths are relative to the base path. A directory is removed with its contents, then
			// a file of that name, and the deletion is logged even when neither existed.
			string deletePath = VersionConfig.GetBasePath() + path;
			
			if (Directory.Exists(deletePath))
			{
				Directory.Delete(deletePath, true);
			}

			if (File.Exists(deletePath))
			{
				File.Delete(deletePath);
			}
			
			Singleton<LogManager>.instance.DebugLog("File deleted: " + deletePath);
			
			return true;
		}
		catch (Exception ex)
		{
			Singleton<LogManager>.instance.DebugLog(ex.ToString());
			return false;
		}
	}
}
