/*
 * Static helpers for plain text files: append one line (creating the file if missing), delete a
 * file, and read all lines into an ArrayList.
 */
using System.Collections;  
using System.IO;  

public class TxtFile
{
	// 创建一个文件  
	public static void CreateFile(string txtFile,string info)  
	{  
		StreamWriter sw;  
		FileInfo t = new FileInfo(txtFile);  
		if(!t.Exists)  
		{  
			sw = t.CreateText();   
		}  
		else  
		{  
			sw = t.AppendText();   
		}  
		sw.WriteLine(info);  
		sw.Close();  
		sw.Dispose();  
	}  
	
	// 删除文件  
	public static void DeleteFile(string fileTxt)  
	{  
		File.Delete(fileTxt);  
	}  


	// 读取文件并返回List  
	public static ArrayList LoadFile(string fileTxt)  
	{  
		FileInfo file = new FileInfo(fileTxt);  
		// A missing file yields null, while an existing empty file yields an empty list.
		if(!file.Exists)  
		{  
			return null;  
		}  
		StreamReader sr = null;  
		sr = File.OpenText(fileTxt);  
		string line;  
		ArrayList arrlist = new ArrayList();  
		while ((line = sr.ReadLine()) != null)  
		{  
			arrlist.Add(line);  
		}  
		sr.Close();  
		sr.Dispose();  

		return arrlist;  
	}  
}  
